/*
 * Holds one attendee row, linking an event id and a user details id with an Option text, an update
 * time and the updating user id.
 */
using System;

namespace Stealth.shared.Models;

public class Eventattendees
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public int? Eventid { get; set; }

    public int? Userdetailsid { get; set; }

    public string? Option { get; set; }

    public DateTime? Timeupdated { get; set; }

    public int? Updatedbyuserid { get; set; }
}
