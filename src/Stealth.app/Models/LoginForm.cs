/*
 * Holds login credentials whose data-annotation rules require both fields and bound the password
 * length.
 */
using System.ComponentModel.DataAnnotations;
using Stealth.app.Helpers;

namespace Stealth.app.Models
{
    public class LoginForm
    {
        [Required(ErrorMessage = "Email Must Be Entered")]
        public string Email { get; set; }

        /// <summary>
        /// Passwords shorter than 8 or longer than 30 characters both fail with this one message.
        /// </summary>
        [Required(ErrorMessage = "Password Must Be Entered")]
        [StringLength(30, ErrorMessage = "Password must be at least 8 characters long.", MinimumLength = 8)]
        public string Password { get; set; }
    }
}
