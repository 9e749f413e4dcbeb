/*
 * Plain data holder for one configuration record: account and about texts, SMTP mail settings and
 * an optional Timedeleted time.
 */
using System;

namespace Stealth.shared.Models
{
    public class Configs
    {

        public int Id { get; set; }

        public string? Accountname { get; set; }

        public string? Aboutclub { get; set; }

        public string? Aboutapp { get; set; }

        public string? Aboutmustard { get; set; }

        public string? Emailfrom { get; set; }

        public string? Smtpserver { get; set; }

        /// <summary>
        /// Smtpport is held as text, so it needs parsing before use as a number.
        /// </summary>
        public string? Smtpport { get; set; }

        /// <summary>
        /// Smtpssl is a nullable signed byte rather than a bool, so it can hold null or any value
        /// from -128 to 127.
        /// </summary>
        public sbyte? Smtpssl { get; set; }

        public string? Smtpusername { get; set; }

        public string? Smtppassword { get; set; }

        public DateTime? Timedeleted { get; set; }

       
    }
}
