/*
 * Holds registration input: nickname, email and a password entered twice, each required. Data
 * annotations bound the lengths and require both password entries to match.
 */
using System.ComponentModel.DataAnnotations;
using Stealth.app.Helpers;

namespace Stealth.app.Models
{ 
    public class RegisterForm
    {
        /// <summary>
        /// A 2-character nickname fails, while 3 and 20 characters both pass.
        /// </summary>
        [Required(ErrorMessage = "Nick Name must be entered")]
        [StringLength(20, MinimumLength = 3, ErrorMessage = "Nick Name must be between 3 and 20 characters")]
        public string Nickname { get; set; }

        [Required(ErrorMessage = "Email must be entered")]
        public string Email { get; set; }

        /// <summary>
        /// The allowed range is 8 to 30 characters inclusive.
        /// </summary>
        [Required(ErrorMessage = "Password Must Be Entered")]
        [StringLength(30, ErrorMessage = "Password must be at least 8 characters long.", MinimumLength = 8)]
        public string Password1 { get; set; }

        [Required(ErrorMessage = "Password Must Be Entered")]
        [Compare("Password1", ErrorMessage = "Passwords do not match")]
        public string Password2 { get; set; }
    }

}
