/*
 * Plain data holder for a log entry; both strings default to empty.
 */
namespace Stealth.shared;
public class LogModel
{
    public int configsid { get; set; }
    public int userdetailsid { get; set; }
    public string logtype { get; set; } = "";
    public string details { get; set; } = "";
}
