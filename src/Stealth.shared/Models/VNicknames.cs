/*
 * Pairs a nullable nickname with an Id and a Configsid.
 */
namespace Stealth.shared.Models;

public class VNicknames
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public string? Nickname { get; set; }
}
