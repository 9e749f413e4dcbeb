/*
 * Turns a JWT's payload into claims: the middle dot-separated segment is base64url-decoded and
 * parsed as a JSON object, then each top-level property becomes a claim, and the role property is
 * also expanded into ClaimTypes.Role claims.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Json;

namespace Stealth.shared.Helpers
{
    public class JwtParser
    {
        public static IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            List<Claim> lstClaims = new List<Claim>();

            var keyValuePairs = JsonSerializer.Deserialize<Dictionary<string, object>>(
                    ParseBase64WithoutPadding(jwt.Split('.')[1]));

            lstClaims.AddRange(keyValuePairs.Select(kvp => new Claim(kvp.Key, kvp.Value.ToString())));

            keyValuePairs.TryGetValue("role", out object roles);

            if (roles != null)
            {
                // A role array arrives as JSON text starting with "[" and yields one role claim
                // per entry, while a single value yields one role claim.
                if (!roles.ToString().Trim().StartsWith("["))
                {
                    lstClaims.Add(new Claim(ClaimTypes.Role, roles.ToString()));
                }
                else
                {
                    lstClaims.AddRange(JsonSerializer.Deserialize<string[]>(roles.ToString()).Select(role => new Claim(ClaimTypes.Role, role)));
                }

                keyValuePairs.Remove(ClaimTypes.Role);
            }

            return lstClaims;
        }

        private static byte[] ParseBase64WithoutPadding(string base64)
        {
            // Base64url drops padding, so a 22-character segment (22 % 4 = 2) gets "==" to reach
            // 24.
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }
            // Maps the URL-safe '-' and '_' back to '+' and '/' so Convert accepts the text.
            return Convert.FromBase64String(base64.Replace('-', '+').Replace('_', '/'));
        }
    }
}
