/*
 * Holds the fields of an event form, with date and time entered separately and data-annotation
 * rules on the required inputs. Nullable dates and times start as null, so an untouched form fails
 * the Required checks until the user enters them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection.Emit;

namespace Stealth.app.Models
{
    public class EventForm
    {
        public int Id { get; set; }
        public int? Configsid { get; set; }
        public DateTime? Timeeventfrom { get; set; } = null;
        /// <summary>
        /// Required rejects null, so the null default makes this fail until a date is picked.
        /// </summary>
        [Required(ErrorMessage = "Date From must be entered")]
        public DateTime? dateFrom { get; set; } = null;
        [Required(ErrorMessage = "Time From must be entered")]
        public TimeSpan? timeFrom { get; set; } = null;
        public DateTime? Timeeventto { get; set; } = null;
        public DateTime? dateTo { get; set; } = null;
        public TimeSpan? timeTo { get; set; } = null;
        public bool Isclubstand { get; set; } = false;
        /// <summary>
        /// Required treats an empty string as missing by default, so the "" default fails
        /// validation.
        /// </summary>
        [Required (ErrorMessage ="Headline must be entered")]  
        public string Headline { get; set; } = "";
        /// <summary>
        /// Optional text fields default to "" rather than null.
        /// </summary>
        public string Host { get; set; } = "";
        public string Details { get; set; } = "";
        public string Location { get; set; } = "";
        public string Postcode { get; set; } = "";
        public string Mappinurl { get; set; } = "";
        public string Websiteinfo { get; set; } = "";
        public string Websitetickets { get; set; } = "";
        public string Facebook { get; set; } = "";
        public string Promocode { get; set; } = "";
        public string Meetingpoints { get; set; } = "";
    }
}
