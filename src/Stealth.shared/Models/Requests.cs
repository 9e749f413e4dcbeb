/*
 * Holds one request record: its type, start and completion times, email recipients and message
 * with a sent time, a report name, a date range and a user details id.
 */
using System;

namespace Stealth.shared.Models;

public class Requests
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public string? Requesttype { get; set; }

    public DateTime? Timestarted { get; set; }

    public DateTime? Timecompleted { get; set; }

    public string? Emailto { get; set; }

    public string? Emailcc { get; set; }

    public string? Message { get; set; }

    public DateTime? Timeemailsent { get; set; }

    /// <summary>
    /// Held as a string rather than System.Guid, so no format is checked here.
    /// </summary>
    public string? Guid { get; set; }

    public string? Reportname { get; set; }

    public DateTime? Timecreated { get; set; }

    public DateTime? Timeupdated { get; set; }

    public DateTime? Timedeleted { get; set; }

    public DateTime? Datefrom { get; set; }

    public DateTime? Dateto { get; set; }

    public int? Userdetailsid { get; set; }
}
