/*
 * Holds the same fields as Events in a different order: the event time window, descriptive text,
 * location, links and promo code, plus creation, update and deletion audit groups.
 */
using System;

namespace Stealth.shared.Models;

public class VEvents
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    /// <summary>
    /// Nullable at both ends, with no ordering enforced between them.
    /// </summary>
    public DateTime? Timeeventfrom { get; set; }

    public DateTime? Timeeventto { get; set; }

    public string? Headline { get; set; }

    public string? Host { get; set; }

    public string? Details { get; set; }

    public string? Location { get; set; }

    public string? Postcode { get; set; }

    public string? Mappinurl { get; set; }

    public string? Websiteinfo { get; set; }

    public string? Websitetickets { get; set; }

    public string? Facebook { get; set; }

    /// <summary>
    /// Kept as sbyte? like Events, unlike VHomepage where the same name is long?.
    /// </summary>
    public sbyte? Isclubstand { get; set; }

    public string? Promocode { get; set; }

    public string? Meetingpoints { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public int? Updatedbyuserid { get; set; }

    public string? Updatedbypcname { get; set; }

    public DateTime? Timedeleted { get; set; }

    public int? Deletedbyuserid { get; set; }

    public string? Deletedbypcname { get; set; }
}
