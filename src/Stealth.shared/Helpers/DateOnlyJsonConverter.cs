/*
 * Lets System.Text.Json read and write DateOnly as a JSON string, and writing always emits the ISO
 * yyyy-MM-dd form.
 */
using System;
using System.Text.Json.Serialization;

namespace Stealth.shared.Helpers
{
    public sealed class DateOnlyJsonConverter : JsonConverter<DateOnly>
    {
        public override DateOnly Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // GetDateTime needs an ISO 8601 string, and any time part it carries is dropped here.
            return DateOnly.FromDateTime(reader.GetDateTime());
        }

        public override void Write(System.Text.Json.Utf8JsonWriter writer, DateOnly value, System.Text.Json.JsonSerializerOptions options)
        {
            string s = value.ToString("O");
            writer.WriteStringValue(s);
        }
    }
}
