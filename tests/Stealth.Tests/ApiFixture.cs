/*
 * The constructor runs once for the whole collection: it finds the solution root, rebuilds the
 * test database from schema.sql and points the hosted API at it; tests then reach the API through
 * CreateClient and the rows through Db.
 */
extern alias api;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using MySqlConnector;
using Stealth.shared.Models;

namespace Stealth.Tests;

// The API stand-in hosted in process over a fresh `stealth_test` database on the MariaDB that scripts/start-db.sh starts.
public sealed class ApiFixture : IDisposable
{
    public string ConnectionString { get; }
    readonly WebApplicationFactory<api::Program> factory;

    public ApiFixture()
    {
        string server = Environment.GetEnvironmentVariable("STEALTH_TEST_SERVER") ?? "Server=localhost;Port=3306;User=stealth;Password=stealth";
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Stealth.slnx"))) root = Path.GetDirectoryName(root)!;
        string schema = File.ReadAllText(Path.Combine(root, "src/Stealth.shared/Models/schema.sql"));
        using (var c = new MySqlConnection(server))
        {
            c.Open();
            // The whole schema runs in one command after USE, so its tables land in the new
            // database.
            new MySqlCommand("DROP DATABASE IF EXISTS stealth_test; CREATE DATABASE stealth_test CHARACTER SET utf8mb4; USE stealth_test;" + schema, c).ExecuteNonQuery();
        }
        ConnectionString = server + ";Database=stealth_test";
        // Overrides the API's connection string setting, so it uses this database and not the
        // configured one.
        factory = new WebApplicationFactory<api::Program>().WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Stealth", ConnectionString));
    }

    public HttpClient CreateClient() => factory.CreateClient();

    public HttpClient CreateClient(params DelegatingHandler[] handlers) => factory.CreateDefaultClient(handlers);

    public dbContext Db() =>
        new(new DbContextOptionsBuilder<dbContext>().UseMySql(ConnectionString, ServerVersion.Parse("10.11.0-mariadb")).Options);

    public void Dispose() => factory.Dispose();
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFixture> { }
