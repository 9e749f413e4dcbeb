/*
 * Extends the Eventattendees fields, minus Updatedbyuserid, with Nickname, Headline, Timeeventfrom
 * and Eventtitle, so one row carries attendee and event details together.
 */
using System;

namespace Stealth.shared.Models;

public class VEventattendees
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public int? Eventid { get; set; }

    public int? Userdetailsid { get; set; }

    public string? Option { get; set; }

    public DateTime? Timeupdated { get; set; }

    public string? Nickname { get; set; }

    public string? Headline { get; set; }

    public DateTime? Timeeventfrom { get; set; }

    public string? Eventtitle { get; set; }
}
