/*
 * Mutable holder for a sponsor's editable details; unlike the account form, each string property
 * starts as an empty string instead of null, and only Configsid may be null.
 */
namespace Stealth.app.Models
{
    public class SponsorForm
    {
        public int? Configsid { get; set; }
        public string Businessname { get; set; } = "";
        public string Businessdetails { get; set; } = "";
        public string Headline { get; set; } = "";
        public string Website { get; set; } = "";
        public string Email { get; set; } = "";
        public string Telno { get; set; } = "";
        public string Promocode { get; set; } = "";
        public string Address { get; set; } = "";
        public string Postcode { get; set; } = "";
        public string Mappinurl { get; set; } = "";
        public string Offers { get; set; } = "";
        public string Facebook { get; set; } = "";
        public string Instagram { get; set; } = "";
    }
}
