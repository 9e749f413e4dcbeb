/*
 * Carries the single required free-text field of a feedback form.
 */
using System.ComponentModel.DataAnnotations;

namespace Stealth.app.Models
{
    public class FeedbackForm
    {

        [Required(ErrorMessage = "Feedback is required")]
        public string Details { get; set; }

    }
}
