/*
 * Carries a feedback entry keyed by Feedbackid instead of Id, plus the Email and Nickname fields.
 */
using System;

namespace Stealth.shared.Models;

public class VFeedbacks
{
    public int Feedbackid { get; set; }

    public int? Configsid { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Details { get; set; }

    public string? Email { get; set; }

    public string? Nickname { get; set; }
}
