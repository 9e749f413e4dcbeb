/*
 * Holds one user account: email, Password and Role, a disabled flag, names and social links,
 * profile text, two S3id numbers, a refresh token, a password reset key with its expiry time, and
 * audit fields for creation, update and deletion.
 */
using System;

namespace Stealth.shared.Models;

public class Userdetails
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public string? Email { get; set; }

    public string? Nickname { get; set; }

    /// <summary>
    /// Declared non-nullable but set to null!, so a new instance holds null here until Role is
    /// assigned, and nullable analysis will not warn.
    /// </summary>
    public string Role { get; set; } = null!;

    /// <summary>
    /// A nullable sbyte rather than a bool, so callers compare the number.
    /// </summary>
    public sbyte? Isdisabled { get; set; }

    public string? Firstname { get; set; }

    public string? Lastname { get; set; }

    public string? Instagram { get; set; }

    public string? Facebook { get; set; }

    public string? Website { get; set; }

    public DateTime? Timecreated { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public string? Updatedbypcname { get; set; }

    public DateTime? Timedeleted { get; set; }

    public string? Deletedbypcname { get; set; }

    public string? Refreshtoken { get; set; }

    public string? Passwordresetkey { get; set; }

    public DateTime? Timepasswordresetexpires { get; set; }

    public string? Password { get; set; }

    public int? S3idavatar { get; set; }

    public int? S3idphoto { get; set; }

    public string? About { get; set; }

    public string? Previouscars { get; set; }

    public string? Occupation { get; set; }

    public string? Employer { get; set; }

    public int? Createdbyuserid { get; set; }

    public int? Updatedbyuserid { get; set; }

    public int? Deletedbyuserid { get; set; }
}
