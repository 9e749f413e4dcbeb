/*
 * Has the same fields as Userlogs, except that Email is nullable here instead of starting as null!
 * behind a non-nullable type.
 */
using System;

namespace Stealth.shared.Models;

public class VUserlogs
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Userdetailsid { get; set; }

    public string? Email { get; set; }

    public string? Logtype { get; set; }

    public string? Details { get; set; }

    public string? Nickname { get; set; }
}
