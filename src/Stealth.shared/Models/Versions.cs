/*
 * Holds a version number with its time, Details text and a Configsid.
 */
using System;

namespace Stealth.shared.Models;

public class Versions
{
    public int Id { get; set; }

    /// <summary>
    /// A decimal, so a value such as 1.1 is held exactly.
    /// </summary>
    public decimal? Versionno { get; set; }

    public DateTime? Timeversion { get; set; }

    public string? Details { get; set; }

    public int? Configsid { get; set; }
}
