/*
 * Defines a custom data-annotation validation attribute that can be placed on model properties.
 */
using System.ComponentModel.DataAnnotations;

namespace Stealth.app.Helpers
{
    public class EnsureNicknameUnique : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            return false;
        }
    }
}
