/*
 * Maps the application's MySQL tables and views onto EF Core entity types, with one DbSet per type
 * and a fluent setup of table or view name, column names, types, lengths, SQL defaults, character
 * sets and collations. Queries through any DbSet are translated with the model built in
 * OnModelCreating, which EF Core runs once per context type and then caches, so edits here take
 * effect only after a restart. Settings apply in order: first the model-wide utf8mb4 defaults,
 * then latin1 overrides on single tables or view columns, and last OnModelCreatingPartial. The
 * nine table entities can be saved; the eleven view entities are keyless and can only be queried.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Pomelo.EntityFrameworkCore.MySql.Scaffolding.Internal;

namespace Stealth.shared.Models;

public partial class dbContext : DbContext
{
    /// <summary>
    /// Builds a context with no options, so the database provider and connection string have to
    /// come from an OnConfiguring override; without one, the first query fails because no provider
    /// is configured.
    /// </summary>
    public dbContext()
    {
    }

    /// <summary>
    /// Takes provider, connection and logging settings from the options, which is the path
    /// AddDbContext uses to create contexts through dependency injection.
    /// </summary>
    public dbContext(DbContextOptions<dbContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// Each DbSet is virtual, so test doubles or proxies can override it. The sets for tables
    /// support add, update and remove through SaveChanges.
    /// </summary>
    public virtual DbSet<Configs> Configs { get; set; }

    public virtual DbSet<Eventattendees> Eventattendees { get; set; }

    public virtual DbSet<Events> Events { get; set; }

    public virtual DbSet<Feedbacks> Feedbacks { get; set; }

    /// <summary>
    /// Maps the keyless new_view, so this set can be queried but not written; its columns match
    /// those of sponsors minus mappinurl and postcode.
    /// </summary>
    public virtual DbSet<NewView> NewView { get; set; }

    public virtual DbSet<Requests> Requests { get; set; }

    public virtual DbSet<Sponsors> Sponsors { get; set; }

    public virtual DbSet<Userdetails> Userdetails { get; set; }

    public virtual DbSet<Userlogs> Userlogs { get; set; }

    /// <summary>
    /// This set and the other sets whose type names start with V map to views configured with
    /// HasNoKey below, so they are read-only and their rows are never tracked.
    /// </summary>
    public virtual DbSet<VAbouts> VAbouts { get; set; }

    public virtual DbSet<VEventattendees> VEventattendees { get; set; }

    public virtual DbSet<VEvents> VEvents { get; set; }

    public virtual DbSet<VFeedbacks> VFeedbacks { get; set; }

    public virtual DbSet<VHomepage> VHomepage { get; set; }

    public virtual DbSet<VHomepageevents> VHomepageevents { get; set; }

    public virtual DbSet<VHomepagesponsors> VHomepagesponsors { get; set; }

    public virtual DbSet<VNicknames> VNicknames { get; set; }

    public virtual DbSet<VSponsors> VSponsors { get; set; }

    public virtual DbSet<VUserlogs> VUserlogs { get; set; }

    /// <summary>
    /// The only table whose configsid defaults to 1 rather than 0; see the Versions block below.
    /// </summary>
    public virtual DbSet<Versions> Versions { get; set; }

    /// <summary>
    /// Builds the whole model by configuring every entity in turn. Later calls on the same entity
    /// or property replace earlier ones, so OnModelCreatingPartial is called at the end, where its
    /// settings win over any made here.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Sets the model-wide defaults. utf8mb4 can store four-byte characters such as emoji, and
        // the accent- and case-insensitive collation makes 'Cafe' and 'café' compare equal in
        // WHERE clauses and unique indexes on any column that keeps this collation.
        modelBuilder
            .UseCollation("utf8mb4_0900_ai_ci")
            .HasCharSet("utf8mb4");

        // configs holds the about texts, account name and SMTP mail settings; v_abouts below
        // exposes the about columns and id from it.
        modelBuilder.Entity<Configs>(entity =>
        {
            // No HasKey call appears, so the Id property becomes the key by EF Core naming
            // convention; the same holds for each table entity in this model.
            entity.ToTable("configs");

            // Overrides the model's utf8mb4 for this table only. latin1 stores one byte per
            // character and covers Western European letters, so characters outside it, such as
            // emoji, cannot be stored as written, and comparisons under latin1_swedish_ci ignore
            // case.
            entity.HasCharSet("latin1").UseCollation("latin1_swedish_ci");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            // HasDefaultValueSql makes EF Core leave the column out of the INSERT when the
            // property holds its CLR default, so a new row whose Aboutapp is null is stored as the
            // empty string. The 5000 limit is in characters and, under latin1, also in bytes.
            entity.Property(e => e.Aboutapp)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("aboutapp");
            entity.Property(e => e.Aboutclub)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("aboutclub");
            entity.Property(e => e.Aboutmustard)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("aboutmustard");
            // With no SQL default, a null Accountname is sent as given on insert. EF Core does not
            // check HasMaxLength before saving, so a string longer than 100 characters is left for
            // MySQL to reject or truncate, depending on its SQL mode.
            entity.Property(e => e.Accountname)
                .HasMaxLength(100)
                .HasColumnName("accountname");
            // tinytext holds at most 255 bytes, which under this table's latin1 means 255
            // characters. It has no declared length, so EF Core treats it as unbounded text.
            entity.Property(e => e.Emailfrom)
                .HasColumnType("tinytext")
                .HasColumnName("emailfrom");
            entity.Property(e => e.Smtppassword)
                .HasColumnType("tinytext")
                .HasColumnName("smtppassword");
            // The port is held as text, so code that needs it as a number has to parse it, for
            // example turning "587" into 587.
            entity.Property(e => e.Smtpport)
                .HasColumnType("tinytext")
                .HasColumnName("smtpport");
            entity.Property(e => e.Smtpserver)
                .HasColumnType("tinytext")
                .HasColumnName("smtpserver");
            // The database default of 0 applies when the property holds its CLR default on insert,
            // so a new row left unset and one set explicitly to the default end up with the same
            // stored value.
            entity.Property(e => e.Smtpssl)
                .HasDefaultValueSql("'0'")
                .HasColumnName("smtpssl");
            entity.Property(e => e.Smtpusername)
                .HasColumnType("tinytext")
                .HasColumnName("smtpusername");
            // MySQL datetime stores no time zone and, without a fractional precision, keeps whole
            // seconds, so a value of 12:00:00.7 is rounded to 12:00:01 on save and reads back
            // without the fraction.
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
        });

        // eventattendees has no charset override, so its text columns use the model's utf8mb4 and
        // accent-insensitive collation.
        modelBuilder.Entity<Eventattendees>(entity =>
        {
            entity.ToTable("eventattendees");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            // Configsid, Eventid, Updatedbyuserid and Userdetailsid all default to 0 in the
            // database, so an insert that leaves one of them at its CLR default stores 0 rather
            // than an error or a null.
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Eventid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("eventid");
            // The column is named option, which is a reserved word in MySQL; the provider wraps
            // identifiers in backticks when it builds SQL, so the name works in generated queries
            // but needs backticks in any raw SQL.
            entity.Property(e => e.Option)
                .HasMaxLength(45)
                .HasColumnName("option");
            // No SQL default, so the time of the last change is whatever the caller puts in the
            // property before saving.
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            entity.Property(e => e.Userdetailsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("userdetailsid");
        });

        // events keeps the model's utf8mb4, unlike the latin1 tables, so its text fields accept
        // any Unicode text; v_events and v_homepageevents below expose its columns.
        modelBuilder.Entity<Events>(entity =>
        {
            entity.ToTable("events");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            // The three pcname columns allow 45 characters each, with no default, so a null is
            // stored when the property is left unset.
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            // HasMaxLength(500) becomes varchar(500); under utf8mb4 that is 500 characters, which
            // can take up to 2000 bytes.
            entity.Property(e => e.Details)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("details");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Host)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("host");
            // Defaults to 0 on insert when the property holds its CLR default.
            entity.Property(e => e.Isclubstand)
                .HasDefaultValueSql("'0'")
                .HasColumnName("isclubstand");
            entity.Property(e => e.Location)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("location");
            // Allows 450 characters, the same as sponsors.mappinurl, v_events.mappinurl and
            // v_sponsors.mappinurl.
            entity.Property(e => e.Mappinurl)
                .HasMaxLength(450)
                .HasDefaultValueSql("''")
                .HasColumnName("mappinurl");
            entity.Property(e => e.Meetingpoints)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("meetingpoints");
            entity.Property(e => e.Postcode)
                .HasMaxLength(50)
                .HasDefaultValueSql("''")
                .HasColumnName("postcode");
            // Promocode allows 200 characters here, while sponsors.promocode allows 45.
            entity.Property(e => e.Promocode)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            // Timecreated has no SQL default, unlike most text and id columns in this table, so
            // the caller sets it before the insert.
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            // The mapping sets no rule tying Timeeventfrom to Timeeventto, so a row whose end is
            // before its start is stored as given.
            entity.Property(e => e.Timeeventfrom)
                .HasColumnType("datetime")
                .HasColumnName("timeeventfrom");
            entity.Property(e => e.Timeeventto)
                .HasColumnType("datetime")
                .HasColumnName("timeeventto");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            // Websiteinfo allows 200 characters and Websitetickets 500; both default to the empty
            // string when left null on insert.
            entity.Property(e => e.Websiteinfo)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("websiteinfo");
            entity.Property(e => e.Websitetickets)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("websitetickets");
        });

        // feedbacks is one of five tables given latin1 in place of the model's utf8mb4; the others
        // are configs, requests, userdetails and userlogs.
        modelBuilder.Entity<Feedbacks>(entity =>
        {
            entity.ToTable("feedbacks");

            entity.HasCharSet("latin1").UseCollation("latin1_swedish_ci");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            // Up to 5000 latin1 characters; a null Details on insert is stored as the empty string
            // by the database default.
            entity.Property(e => e.Details)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("details");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
        });

        // new_view is mapped as a view, so the columns below describe what queries read and
        // nothing here creates or alters the view.
        modelBuilder.Entity<NewView>(entity =>
        {
            // HasNoKey makes the type keyless: its rows are never tracked, SaveChanges cannot
            // insert, update or delete them, and two rows with the same id are still returned as
            // separate objects. ToView keeps migrations from trying to create a table for it.
            entity
                .HasNoKey()
                .ToView("new_view");

            // Defaults on view columns only describe the model; a keyless entity is never
            // inserted, so they never take effect.
            entity.Property(e => e.Address)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("address");
            entity.Property(e => e.Businessdetails)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("businessdetails");
            entity.Property(e => e.Businessname)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("businessname");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            entity.Property(e => e.Email)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("email");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            // In a keyless view Id is a plain column, not a key, so nothing relies on it being
            // unique.
            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Instagram)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("instagram");
            entity.Property(e => e.Offers)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("offers");
            // Promocode allows 45 characters, as in sponsors, not the 200 used in events.
            entity.Property(e => e.Promocode)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            entity.Property(e => e.Telno)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("telno");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            entity.Property(e => e.Website)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("website");
        });

        // requests is stored in latin1; its text columns compare case-insensitively under
        // latin1_swedish_ci.
        modelBuilder.Entity<Requests>(entity =>
        {
            entity.ToTable("requests");

            entity.HasCharSet("latin1").UseCollation("latin1_swedish_ci");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            // Datefrom and Dateto are datetime columns with no default and no rule relating them
            // in this mapping.
            entity.Property(e => e.Datefrom)
                .HasColumnType("datetime")
                .HasColumnName("datefrom");
            entity.Property(e => e.Dateto)
                .HasColumnType("datetime")
                .HasColumnName("dateto");
            // Emailcc and Emailto each allow 1000 latin1 characters, with no default, so a null is
            // stored when left unset.
            entity.Property(e => e.Emailcc)
                .HasMaxLength(1000)
                .HasColumnName("emailcc");
            entity.Property(e => e.Emailto)
                .HasMaxLength(1000)
                .HasColumnName("emailto");
            // The guid is stored as tinytext, so lookups on it are text comparisons under
            // latin1_swedish_ci and ignore case: "ABC" and "abc" match the same row.
            entity.Property(e => e.Guid)
                .HasColumnType("tinytext")
                .HasColumnName("guid");
            // Message allows 450 characters; EF Core does not check this before saving, so a
            // longer text is left for MySQL to reject or truncate.
            entity.Property(e => e.Message)
                .HasMaxLength(450)
                .HasColumnName("message");
            entity.Property(e => e.Reportname)
                .HasColumnType("tinytext")
                .HasColumnName("reportname");
            entity.Property(e => e.Requesttype)
                .HasMaxLength(45)
                .HasColumnName("requesttype");
            // Each of the timestamps is a separate datetime with no default; the mapping imposes
            // no order among them, such as started before completed.
            entity.Property(e => e.Timecompleted)
                .HasColumnType("datetime")
                .HasColumnName("timecompleted");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeemailsent)
                .HasColumnType("datetime")
                .HasColumnName("timeemailsent");
            entity.Property(e => e.Timestarted)
                .HasColumnType("datetime")
                .HasColumnName("timestarted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            // Defaults to 0 on insert when the property holds its CLR default.
            entity.Property(e => e.Userdetailsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("userdetailsid");
        });

        // sponsors keeps utf8mb4 and has the same columns as v_sponsors; new_view and
        // v_homepagesponsors expose all of them except mappinurl and postcode.
        modelBuilder.Entity<Sponsors>(entity =>
        {
            entity.ToTable("sponsors");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            // Address and Businessdetails allow 500 characters each; like the other text fields
            // with a default here, a null on insert is stored as the empty string.
            entity.Property(e => e.Address)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("address");
            entity.Property(e => e.Businessdetails)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("businessdetails");
            entity.Property(e => e.Businessname)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("businessname");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            entity.Property(e => e.Email)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("email");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Instagram)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("instagram");
            // Allows 450 characters and defaults to the empty string when left null on insert.
            entity.Property(e => e.Mappinurl)
                .HasMaxLength(450)
                .HasDefaultValueSql("''")
                .HasColumnName("mappinurl");
            entity.Property(e => e.Offers)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("offers");
            entity.Property(e => e.Postcode)
                .HasMaxLength(50)
                .HasDefaultValueSql("''")
                .HasColumnName("postcode");
            // 45 characters here, against 200 for events.promocode, so a code copied between the
            // two tables can exceed this column.
            entity.Property(e => e.Promocode)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            entity.Property(e => e.Telno)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("telno");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            // Website allows 1000 characters here but only 100 in userdetails.
            entity.Property(e => e.Website)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("website");
        });

        modelBuilder.Entity<Userdetails>(entity =>
        {
            entity.ToTable("userdetails");

            entity.HasCharSet("latin1").UseCollation("latin1_swedish_ci");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.About)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("about");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            // Up to 100 latin1 characters; defaults to the empty string when left null on insert.
            entity.Property(e => e.Email)
                .HasMaxLength(100)
                .HasDefaultValueSql("''")
                .HasColumnName("email");
            entity.Property(e => e.Employer)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("employer");
            entity.Property(e => e.Facebook)
                .HasMaxLength(100)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Firstname)
                .HasMaxLength(100)
                .HasDefaultValueSql("''")
                .HasColumnName("firstname");
            entity.Property(e => e.Instagram)
                .HasMaxLength(100)
                .HasDefaultValueSql("''")
                .HasColumnName("instagram");
            entity.Property(e => e.Isdisabled)
                .HasDefaultValueSql("'0'")
                .HasColumnName("isdisabled");
            // No HasColumnName here, so EF Core takes the column name from the property name
            // Lastname.
            entity.Property(e => e.Lastname)
                .HasMaxLength(100)
                .HasDefaultValueSql("''");
            // tinytext, up to 255 latin1 characters; v_eventattendees, v_feedbacks, v_nicknames
            // and v_userlogs expose a nickname column with the same type, charset and collation.
            entity.Property(e => e.Nickname)
                .HasColumnType("tinytext")
                .HasColumnName("nickname");
            entity.Property(e => e.Occupation)
                .HasMaxLength(300)
                .HasDefaultValueSql("''")
                .HasColumnName("occupation");
            entity.Property(e => e.Password)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("password");
            entity.Property(e => e.Passwordresetkey)
                .HasColumnType("tinytext")
                .HasColumnName("passwordresetkey");
            entity.Property(e => e.Previouscars)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("previouscars");
            // Allows 400 characters with no default, so a null is stored when the property is left
            // unset.
            entity.Property(e => e.Refreshtoken)
                .HasMaxLength(400)
                .HasColumnName("refreshtoken");
            // A new user saved with a null Role gets 'user' from the database default; any other
            // role must be set explicitly.
            entity.Property(e => e.Role)
                .HasMaxLength(45)
                .HasDefaultValueSql("'user'")
                .HasColumnName("role");
            // S3idavatar and S3idphoto default to 0 in the database when left at their CLR default
            // on insert.
            entity.Property(e => e.S3idavatar)
                .HasDefaultValueSql("'0'")
                .HasColumnName("s3idavatar");
            entity.Property(e => e.S3idphoto)
                .HasDefaultValueSql("'0'")
                .HasColumnName("s3idphoto");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            // A datetime with whole-second precision and no time zone, like the other time columns
            // in this model.
            entity.Property(e => e.Timepasswordresetexpires)
                .HasColumnType("datetime")
                .HasColumnName("timepasswordresetexpires");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            // Website allows 100 characters here, a tenth of the 1000 in sponsors.
            entity.Property(e => e.Website)
                .HasMaxLength(100)
                .HasDefaultValueSql("''")
                .HasColumnName("website");
        });

        // userlogs is stored in latin1; v_userlogs exposes the same columns with matching latin1
        // settings.
        modelBuilder.Entity<Userlogs>(entity =>
        {
            entity.ToTable("userlogs");

            entity.HasCharSet("latin1").UseCollation("latin1_swedish_ci");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            // tinytext caps Details at 255 latin1 characters.
            entity.Property(e => e.Details)
                .HasColumnType("tinytext")
                .HasColumnName("details");
            // Email holds at most 45 characters here, while userdetails.email allows 100.
            entity.Property(e => e.Email)
                .HasMaxLength(45)
                .HasColumnName("email");
            // Allows 45 characters with no default.
            entity.Property(e => e.Logtype)
                .HasMaxLength(45)
                .HasColumnName("logtype");
            entity.Property(e => e.Nickname)
                .HasColumnType("tinytext")
                .HasColumnName("nickname");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            // Defaults to 0 on insert when the property holds its CLR default.
            entity.Property(e => e.Userdetailsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("userdetailsid");
        });

        // v_abouts exposes id, the three about texts and accountname, with the same lengths as in
        // configs.
        modelBuilder.Entity<VAbouts>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_abouts");

            // The view's columns come out in latin1, but the model default is utf8mb4, so each
            // text column states latin1 and latin1_swedish_ci itself to keep the model matching
            // the view.
            entity.Property(e => e.Aboutapp)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("aboutapp")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Aboutclub)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("aboutclub")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Aboutmustard)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("aboutmustard")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Accountname)
                .HasMaxLength(100)
                .HasColumnName("accountname")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Id)
                .HasColumnName("id");
        });

        // v_eventattendees carries the attendee columns of eventattendees together with headline
        // and timeeventfrom, named as in events, plus nickname and an eventtitle.
        modelBuilder.Entity<VEventattendees>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_eventattendees");

            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Eventid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("eventid");
            // Allows 511 characters with no default.
            entity.Property(e => e.Eventtitle)
                .HasMaxLength(511)
                .HasColumnName("eventtitle");
            entity.Property(e => e.Headline)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            // Declared latin1 like userdetails.nickname, while the other text columns of this view
            // keep the model's utf8mb4.
            entity.Property(e => e.Nickname)
                .HasColumnType("tinytext")
                .HasColumnName("nickname")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Option)
                .HasMaxLength(45)
                .HasColumnName("option");
            entity.Property(e => e.Timeeventfrom)
                .HasColumnType("datetime")
                .HasColumnName("timeeventfrom");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Userdetailsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("userdetailsid");
        });

        // v_events has the same set of columns as the events table, with the same lengths and
        // types, but as a keyless view it can only be read.
        modelBuilder.Entity<VEvents>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_events");

            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            entity.Property(e => e.Details)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("details");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Host)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("host");
            // Id is listed in alphabetical order with the other columns and, since the view is
            // keyless, is not a key.
            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Isclubstand)
                .HasDefaultValueSql("'0'")
                .HasColumnName("isclubstand");
            entity.Property(e => e.Location)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("location");
            // Allows 450 characters, matching events.mappinurl.
            entity.Property(e => e.Mappinurl)
                .HasMaxLength(450)
                .HasDefaultValueSql("''")
                .HasColumnName("mappinurl");
            entity.Property(e => e.Meetingpoints)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("meetingpoints");
            entity.Property(e => e.Postcode)
                .HasMaxLength(50)
                .HasDefaultValueSql("''")
                .HasColumnName("postcode");
            entity.Property(e => e.Promocode)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeeventfrom)
                .HasColumnType("datetime")
                .HasColumnName("timeeventfrom");
            entity.Property(e => e.Timeeventto)
                .HasColumnType("datetime")
                .HasColumnName("timeeventto");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            entity.Property(e => e.Websiteinfo)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("websiteinfo");
            entity.Property(e => e.Websitetickets)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("websitetickets");
        });

        // v_feedbacks names the feedback row's id feedbackid and adds the email and nickname
        // columns, with the same lengths as userdetails.
        modelBuilder.Entity<VFeedbacks>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_feedbacks");

            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            // These three text columns are declared latin1 to match the latin1 tables they share
            // names with; Timecreated is a datetime and needs no charset.
            entity.Property(e => e.Details)
                .HasMaxLength(5000)
                .HasDefaultValueSql("''")
                .HasColumnName("details")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Email)
                .HasMaxLength(100)
                .HasDefaultValueSql("''")
                .HasColumnName("email")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            // No HasColumnName conflict arises from the missing id: the view is keyless, so no key
            // property is needed.
            entity.Property(e => e.Feedbackid)
                .HasColumnName("feedbackid");
            entity.Property(e => e.Nickname)
                .HasColumnType("tinytext")
                .HasColumnName("nickname")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
        });

        // v_homepage carries both business columns, such as businessname and instagram, and event
        // columns, such as timeeventfrom and host-free event details, plus a recordtype column.
        // Unlike the other views, most of its columns have no SQL default.
        modelBuilder.Entity<VHomepage>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_homepage");

            entity.Property(e => e.Businessname)
                .HasMaxLength(200)
                .HasColumnName("businessname");
            // Configsid here has no SQL default, unlike the configsid columns elsewhere in this
            // model.
            entity.Property(e => e.Configsid).HasColumnName("configsid");
            entity.Property(e => e.Details)
                .HasMaxLength(500)
                .HasColumnName("details");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasColumnName("facebook");
            // Headline and Websiteinfo are typed text, up to 65535 bytes, rather than the varchar
            // lengths used for these names in events.
            entity.Property(e => e.Headline)
                .HasColumnType("text")
                .HasColumnName("headline");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Instagram)
                .HasMaxLength(200)
                .HasColumnName("instagram");
            entity.Property(e => e.Isclubstand).HasColumnName("isclubstand");
            entity.Property(e => e.Location)
                .HasMaxLength(500)
                .HasColumnName("location");
            entity.Property(e => e.Postcode)
                .HasMaxLength(50)
                .HasColumnName("postcode");
            entity.Property(e => e.Promocode)
                .HasMaxLength(200)
                .HasColumnName("promocode");
            // Recordtype is the only column in this model marked IsRequired, so the model treats
            // it as non-nullable, with at most 8 characters.
            entity.Property(e => e.Recordtype)
                .IsRequired()
                .HasMaxLength(8)
                .HasDefaultValueSql("''")
                .HasColumnName("recordtype");
            // Timeeventfrom and Timeeventto are datetime, with the same whole-second precision as
            // in events.
            entity.Property(e => e.Timeeventfrom)
                .HasColumnType("datetime")
                .HasColumnName("timeeventfrom");
            entity.Property(e => e.Timeeventto)
                .HasColumnType("datetime")
                .HasColumnName("timeeventto");
            entity.Property(e => e.Websiteinfo)
                .HasColumnType("text")
                .HasColumnName("websiteinfo");
            entity.Property(e => e.Websitetickets)
                .HasMaxLength(500)
                .HasColumnName("websitetickets");
        });

        // v_homepageevents has the columns of events except mappinurl and meetingpoints.
        modelBuilder.Entity<VHomepageevents>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_homepageevents");

            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            entity.Property(e => e.Details)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("details");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Host)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("host");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            // Defaults to 0 in the model, as in events.
            entity.Property(e => e.Isclubstand)
                .HasDefaultValueSql("'0'")
                .HasColumnName("isclubstand");
            entity.Property(e => e.Location)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("location");
            entity.Property(e => e.Postcode)
                .HasMaxLength(50)
                .HasDefaultValueSql("''")
                .HasColumnName("postcode");
            entity.Property(e => e.Promocode)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeeventfrom)
                .HasColumnType("datetime")
                .HasColumnName("timeeventfrom");
            entity.Property(e => e.Timeeventto)
                .HasColumnType("datetime")
                .HasColumnName("timeeventto");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            entity.Property(e => e.Websiteinfo)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("websiteinfo");
            entity.Property(e => e.Websitetickets)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("websitetickets");
        });

        // v_homepagesponsors has the columns of sponsors except mappinurl and postcode, the same
        // set as new_view.
        modelBuilder.Entity<VHomepagesponsors>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_homepagesponsors");

            entity.Property(e => e.Address)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("address");
            entity.Property(e => e.Businessdetails)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("businessdetails");
            entity.Property(e => e.Businessname)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("businessname");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            entity.Property(e => e.Email)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("email");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Instagram)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("instagram");
            entity.Property(e => e.Offers)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("offers");
            // Allows 45 characters, as in sponsors.
            entity.Property(e => e.Promocode)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            entity.Property(e => e.Telno)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("telno");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            entity.Property(e => e.Website)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("website");
        });

        // v_nicknames has only three columns: configsid, id and a latin1 nickname.
        modelBuilder.Entity<VNicknames>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_nicknames");

            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            // Declared latin1 like userdetails.nickname, so lookups by nickname ignore case.
            entity.Property(e => e.Nickname)
                .HasColumnType("tinytext")
                .HasColumnName("nickname")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
        });

        // v_sponsors has the same set of columns as the sponsors table, including mappinurl and
        // postcode.
        modelBuilder.Entity<VSponsors>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_sponsors");

            entity.Property(e => e.Address)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("address");
            entity.Property(e => e.Businessdetails)
                .HasMaxLength(500)
                .HasDefaultValueSql("''")
                .HasColumnName("businessdetails");
            entity.Property(e => e.Businessname)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("businessname");
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("createdbyuserid");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("deletedbyuserid");
            entity.Property(e => e.Email)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("email");
            entity.Property(e => e.Facebook)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("facebook");
            entity.Property(e => e.Headline)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("headline");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Instagram)
                .HasMaxLength(200)
                .HasDefaultValueSql("''")
                .HasColumnName("instagram");
            // Allows 450 characters, matching sponsors.mappinurl.
            entity.Property(e => e.Mappinurl)
                .HasMaxLength(450)
                .HasDefaultValueSql("''")
                .HasColumnName("mappinurl");
            entity.Property(e => e.Offers)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("offers");
            entity.Property(e => e.Postcode)
                .HasMaxLength(50)
                .HasDefaultValueSql("''")
                .HasColumnName("postcode");
            entity.Property(e => e.Promocode)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("promocode");
            entity.Property(e => e.Telno)
                .HasMaxLength(45)
                .HasDefaultValueSql("''")
                .HasColumnName("telno");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("updatedbyuserid");
            entity.Property(e => e.Website)
                .HasMaxLength(1000)
                .HasDefaultValueSql("''")
                .HasColumnName("website");
        });

        // v_userlogs exposes the columns of userlogs; its text columns declare latin1 one by one
        // because the model default is utf8mb4.
        modelBuilder.Entity<VUserlogs>(entity =>
        {
            entity
                .HasNoKey()
                .ToView("v_userlogs");

            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("configsid");
            // tinytext in latin1, at most 255 characters, matching userlogs.details.
            entity.Property(e => e.Details)
                .HasColumnType("tinytext")
                .HasColumnName("details")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            // At most 45 characters, matching userlogs.email.
            entity.Property(e => e.Email)
                .HasMaxLength(45)
                .HasColumnName("email")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Id)
                .HasColumnName("id");
            entity.Property(e => e.Logtype)
                .HasMaxLength(45)
                .HasColumnName("logtype")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Nickname)
                .HasColumnType("tinytext")
                .HasColumnName("nickname")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Userdetailsid)
                .HasDefaultValueSql("'0'")
                .HasColumnName("userdetailsid");
        });

        // versions keeps the model's utf8mb4.
        modelBuilder.Entity<Versions>(entity =>
        {
            entity.ToTable("versions");

            entity.Property(e => e.Id)
                .HasColumnName("id");
            // Unlike every other configsid in this model, which defaults to 0 or has no default,
            // this one defaults to 1: a new Versions row saved with Configsid at its CLR default
            // is stored with configsid 1.
            entity.Property(e => e.Configsid)
                .HasDefaultValueSql("'1'")
                .HasColumnName("configsid");
            // Allows 1000 characters with no default.
            entity.Property(e => e.Details)
                .HasMaxLength(1000)
                .HasColumnName("details");
            entity.Property(e => e.Timeversion)
                .HasColumnType("datetime")
                .HasColumnName("timeversion");
            // HasPrecision(10, 2) maps to decimal(10,2): up to 8 digits before the point and 2
            // after, so the largest value is 99999999.99, and a value like 1.234 is rounded to
            // 1.23 by MySQL.
            entity.Property(e => e.Versionno)
                .HasPrecision(10, 2)
                .HasColumnName("versionno");
        });

        // Called last, so configuration there overrides anything above for the same entity or
        // property.
        OnModelCreatingPartial(modelBuilder);
    }

    /// <summary>
    /// A partial method with no return value: if no other part of the class gives it a body, the
    /// call above is removed and nothing runs.
    /// </summary>
    partial void OnModelCreatingPartial(ModelBuilder modelBuilder);
}
