/*
 * Holds an account name and three about texts, each nullable.
 */
namespace Stealth.shared.Models;

public class VAbouts
{
    public int Id { get; set; }

    public string? Accountname { get; set; }

    public string? Aboutclub { get; set; }

    public string? Aboutmustard { get; set; }

    public string? Aboutapp { get; set; }
}
