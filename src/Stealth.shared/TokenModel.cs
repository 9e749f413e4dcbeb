/*
 * Plain data holder for a token result; every member except success is nullable.
 */
namespace Stealth.shared
{
    public class TokenModel
    {
        public string? refreshToken { get; set; }
        public int? configsid { get; set; }
        public int? userdetailsid { get; set; }
        public string? message { get; set;}
        public string? email { get; set; }
        public string? nickname { get; set; }
        public string? jwtBearer { get; set; }
        /// <summary>
        /// success starts false, so an instance that is never set reports no success.
        /// </summary>
        public bool success { get; set; } = false;
    }
}
