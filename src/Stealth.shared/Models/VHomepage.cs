/*
 * Mixes event fields, such as the time window and ticket links, with business fields such as
 * Businessname and Instagram, alongside a required Recordtype string.
 */
using System;

namespace Stealth.shared.Models;

public class VHomepage
{
    public string Recordtype { get; set; } = null!;

    public int Id { get; set; }

    public int? Configsid { get; set; }

    public DateTime? Timeeventfrom { get; set; }

    public DateTime? Timeeventto { get; set; }

    public string? Headline { get; set; }

    public string? Businessname { get; set; }

    public string? Details { get; set; }

    public string? Location { get; set; }

    public string? Postcode { get; set; }

    public string? Websiteinfo { get; set; }

    public string? Websitetickets { get; set; }

    public string? Facebook { get; set; }

    public string? Instagram { get; set; }

    /// <summary>
    /// This is long? here, whereas the event models use sbyte? for this name.
    /// </summary>
    public long? Isclubstand { get; set; }

    public string? Promocode { get; set; }
}
