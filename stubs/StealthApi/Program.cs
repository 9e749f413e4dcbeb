// Stand-in for the club's REST API (/public, /auth, /club, /invoice), which is not in this repo.
// A small working replacement: every row lives in MariaDB through Stealth.shared's own dbContext.
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Stealth.shared;
using Stealth.shared.Models;

var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;
var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config["JwtKey"]!));

builder.Services.AddDbContext<dbContext>(o =>
    o.UseMySql(config.GetConnectionString("Stealth"), ServerVersion.Parse(config["ServerVersion"])));
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(o =>
{
    o.MapInboundClaims = false;
    o.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false, ValidateAudience = false, IssuerSigningKey = key, RoleClaimType = "role"
    };
});
builder.Services.AddAuthorization();
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.WithOrigins(config["AppUrl"]!).AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
app.UseCors();
app.UseAuthentication();
app.UseAuthorization();

var hasher = new PasswordHasher<Userdetails>();

// ---- public: no token needed
app.MapGet("/public/homepage/{configsid:int}", (int configsid, dbContext db) =>
    db.VHomepage.Where(r => r.Configsid == configsid).OrderBy(r => r.Timeeventfrom).ToList());
app.MapGet("/public/nicknames/{configsid:int}", (int configsid, dbContext db) =>
    db.VNicknames.Where(r => r.Configsid == configsid).ToList());
app.MapGet("/public/events/{configsid:int}", (int configsid, dbContext db) =>
    db.VEvents.Where(r => r.Configsid == configsid).OrderBy(r => r.Timeeventfrom).ToList());
app.MapGet("/public/eventattendees/{configsid:int}", (int configsid, dbContext db) =>
    db.VEventattendees.Where(r => r.Configsid == configsid).OrderBy(r => r.Timeeventfrom).ThenBy(r => r.Nickname).ToList());
app.MapGet("/public/versions/{configsid:int}", (int configsid, dbContext db) =>
    db.Versions.Where(r => r.Configsid == configsid).OrderByDescending(r => r.Versionno).ToList());
app.MapGet("/public/sponsors/{configsid:int}", (int configsid, dbContext db) =>
    db.VSponsors.Where(r => r.Configsid == configsid).OrderBy(r => r.Businessname).ToList());
app.MapGet("/public/abouts/{configsid:int}", (int configsid, dbContext db) =>
    db.VAbouts.FirstOrDefault(r => r.Id == configsid));

// ---- club and invoice: a valid bearer token, else 401
var club = app.MapGroup("/club").RequireAuthorization();
club.MapGet("/feedbacks/{configsid:int}", (int configsid, dbContext db) =>
    db.VFeedbacks.Where(r => r.Configsid == configsid).OrderByDescending(r => r.Timecreated).ToList());
club.MapGet("/logs/{configsid:int}", (int configsid, dbContext db) =>
    db.VUserlogs.Where(r => r.Configsid == configsid).OrderByDescending(r => r.Timecreated).ThenByDescending(r => r.Id).ToList());
club.MapGet("/userdetail/{id:int}", (int id, dbContext db) => db.Userdetails.Find(id));
club.MapGet("/userdetails/{configsid:int}", (int configsid, dbContext db) =>
    db.Userdetails.Where(r => r.Configsid == configsid).ToList());
club.MapGet("/sponsor/{id:int}", (int id, dbContext db) => db.Sponsors.Find(id));
club.MapGet("/event/{id:int}", (int id, dbContext db) => db.Events.Find(id));

club.MapPost("/sponsor/{userdetailsid:int}", (int userdetailsid, Sponsors s, dbContext db) =>
{
    if (s.Id == 0) { s.Timecreated = DateTime.Now; s.Createdbyuserid = userdetailsid; db.Sponsors.Add(s); }
    else { s.Timeupdated = DateTime.Now; s.Updatedbyuserid = userdetailsid; db.Sponsors.Update(s); }
    db.SaveChanges();
    return s;
});
club.MapPost("/event/{userdetailsid:int}", (int userdetailsid, Events e, dbContext db) =>
{
    if (e.Id == 0) { e.Timecreated = DateTime.Now; e.Createdbyuserid = userdetailsid; db.Events.Add(e); }
    else { e.Timeupdated = DateTime.Now; e.Updatedbyuserid = userdetailsid; db.Events.Update(e); }
    db.SaveChanges();
    return e;
});
club.MapPost("/feedback/{userdetailsid:int}", (int userdetailsid, Feedbacks f, dbContext db) =>
{
    f.Id = 0;
    f.Createdbyuserid = userdetailsid;
    f.Timecreated = DateTime.Now;
    db.Feedbacks.Add(f);
    db.SaveChanges();
    return true;
});
club.MapPost("/userdetails", (Userdetails u, dbContext db) =>
{
    var row = db.Userdetails.Find(u.Id);
    if (row == null) return Results.NotFound();
    var entry = db.Entry(row);
    entry.CurrentValues.SetValues(u);
    foreach (var secret in new[] { nameof(row.Password), nameof(row.Passwordresetkey), nameof(row.Timepasswordresetexpires), nameof(row.Refreshtoken) })
        entry.Property(secret).CurrentValue = entry.Property(secret).OriginalValue;
    db.SaveChanges();
    return Results.Ok(row);
});
club.MapPost("/attending", (Eventattendees a, dbContext db) =>
{
    var row = db.Eventattendees.FirstOrDefault(r => r.Eventid == a.Eventid && r.Userdetailsid == a.Userdetailsid && r.Configsid == a.Configsid);
    if (row == null) db.Eventattendees.Add(row = new Eventattendees { Configsid = a.Configsid, Eventid = a.Eventid, Userdetailsid = a.Userdetailsid });
    row.Option = a.Option;
    row.Timeupdated = DateTime.Now;
    row.Updatedbyuserid = a.Userdetailsid;
    db.SaveChanges();
    return true;
});
app.MapGet("/invoice/configs/{configsid:int}", (int configsid, dbContext db) => db.Configs.Find(configsid)).RequireAuthorization();

// ---- auth
app.MapPost("/auth/login", (LoginModel m, dbContext db) =>
{
    var u = db.Userdetails.FirstOrDefault(r => r.Email == m.Email && r.Configsid == m.Configsid && r.Timedeleted == null);
    if (u == null || u.Isdisabled == 1 || string.IsNullOrEmpty(u.Password)
        || hasher.VerifyHashedPassword(u, u.Password, m.Password ?? "") == PasswordVerificationResult.Failed)
        return new TokenModel { success = false, message = "Invalid email/password" };
    string jwt = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Claims = new Dictionary<string, object> { ["role"] = u.Role, ["nameid"] = u.Id.ToString(), ["email"] = u.Email ?? "", ["nickname"] = u.Nickname ?? "" },
        Expires = DateTime.UtcNow.AddDays(7),
        SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256)
    });
    u.Refreshtoken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
    db.SaveChanges();
    return new TokenModel { success = true, jwtBearer = jwt, refreshToken = u.Refreshtoken, userdetailsid = u.Id, email = u.Email, nickname = u.Nickname, configsid = u.Configsid };
});
app.MapPost("/auth/register", (RegisterModel m, dbContext db) =>
{
    var members = db.Userdetails.Where(r => r.Configsid == m.ConfigsID && r.Timedeleted == null);
    if (members.Any(r => r.Email == m.Email)) return new TokenModel { message = "That email address is already registered" };
    if (members.Any(r => r.Nickname == m.Nickname)) return new TokenModel { message = "That nick name is already taken" };
    var u = new Userdetails { Configsid = m.ConfigsID, Email = m.Email, Nickname = m.Nickname, Role = "user", Isdisabled = 0, Timecreated = DateTime.Now };
    u.Password = hasher.HashPassword(u, m.Password);
    db.Userdetails.Add(u);
    db.SaveChanges();
    return new TokenModel { success = true, message = "Registered", userdetailsid = u.Id, email = u.Email, nickname = u.Nickname, configsid = u.Configsid };
});
app.MapPost("/auth/access", ([Microsoft.AspNetCore.Mvc.FromBody] string email, dbContext db) =>
    db.Userdetails.Any(r => r.Email == email && r.Timedeleted == null && (r.Isdisabled ?? 0) == 0));
app.MapPost("/auth/log", (LogModel m, dbContext db) =>
{
    var u = db.Userdetails.Find(m.userdetailsid);
    db.Userlogs.Add(new Userlogs { Configsid = m.configsid, Timecreated = DateTime.Now, Userdetailsid = m.userdetailsid, Email = u?.Email ?? "", Nickname = u?.Nickname, Logtype = m.logtype, Details = m.details });
    db.SaveChanges();
    return true;
});
app.MapPost("/auth/reset", (PasswordResetModel m, dbContext db, ILogger<Program> log) =>
{
    var u = db.Userdetails.FirstOrDefault(r => r.Email == m.Email && r.Configsid == m.ConfigsID && r.Timedeleted == null);
    if (u == null) return true;
    u.Passwordresetkey = Guid.NewGuid().ToString("N");
    u.Timepasswordresetexpires = DateTime.Now.AddHours(1);
    string link = $"{config["AppUrl"]}/newpassword/{u.Passwordresetkey}";
    db.Requests.Add(new Requests { Configsid = u.Configsid, Requesttype = "PASSWORDRESET", Emailto = u.Email, Userdetailsid = u.Id, Timecreated = DateTime.Now,
        Message = $"To reset your password open {link} within the hour." });
    db.SaveChanges();
    log.LogInformation("Password reset for {Email}: {Link}", u.Email, link);
    return true;
});
app.MapGet("/auth/checkreset/{key}", (string key, dbContext db) =>
    db.Userdetails.Where(r => r.Passwordresetkey == key && r.Timepasswordresetexpires > DateTime.Now).Select(r => r.Id).FirstOrDefault() is int id && id > 0 ? id : -1);
app.MapPost("/auth/newpassword", (NewPasswordModel m, dbContext db) =>
{
    var u = db.Userdetails.Find(m.ConfigsID);
    if (u == null || string.IsNullOrEmpty(u.Passwordresetkey) || !(u.Timepasswordresetexpires > DateTime.Now)) return false;
    u.Password = hasher.HashPassword(u, m.NewPassword);
    u.Passwordresetkey = null;
    u.Timepasswordresetexpires = null;
    db.SaveChanges();
    return true;
});

app.Run();

public partial class Program { }
