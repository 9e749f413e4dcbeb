/*
 * Holds one feedback entry: free-text Details with its creation time and the creating user id.
 */
using System;

namespace Stealth.shared.Models;

public class Feedbacks
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Details { get; set; }
}
