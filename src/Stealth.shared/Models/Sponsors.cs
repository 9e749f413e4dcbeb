/*
 * Holds a sponsor business: name, details, headline, contact and social links, address with
 * postcode and Mappinurl, offers and a promo code, plus creation, update and deletion audit
 * fields, each pairing a time, a user id and a pc name.
 */
using System;

namespace Stealth.shared.Models;

public class Sponsors
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public string? Businessname { get; set; }

    public string? Businessdetails { get; set; }

    public string? Headline { get; set; }

    public string? Website { get; set; }

    public string? Email { get; set; }

    public string? Telno { get; set; }

    public string? Promocode { get; set; }

    public string? Address { get; set; }

    public string? Postcode { get; set; }

    public string? Offers { get; set; }

    public string? Facebook { get; set; }

    public string? Instagram { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public int? Updatedbyuserid { get; set; }

    public string? Updatedbypcname { get; set; }

    public DateTime? Timedeleted { get; set; }

    public int? Deletedbyuserid { get; set; }

    public string? Deletedbypcname { get; set; }

    /// <summary>
    /// Mappinurl and Postcode are the two fields that set this type apart from NewView.
    /// </summary>
    public string? Mappinurl { get; set; }
}
