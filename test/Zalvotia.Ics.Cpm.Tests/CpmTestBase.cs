/*
 * Shared test setup: a web application factory that runs the program on its own SQLite file, and a
 * base class with seeded ids and HTTP helpers. xUnit builds one CpmFactory per test class through
 * IClassFixture, so all tests of a class share one database. Forms are posted with the antiforgery
 * token read from the page, and results are read through the /api/app list endpoints.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace Zalvotia.Ics.Cpm.Tests;

/// <summary>
/// The program on a throw-away SQLite file.
/// </summary>
public class CpmFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// A new file name per factory gives each test class an empty database of its own.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"cpm-test-{Guid.NewGuid()}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseSetting("ConnectionStrings:Default", $"Data Source={_file}");

    protected override void Dispose(bool disposing)
    {
        // The host is disposed first; pooled SQLite connections are then cleared so the file is no
        // longer held open when it is deleted.
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        File.Delete(_file);
    }
}

public abstract class CpmTestBase(CpmFactory factory) : IClassFixture<CpmFactory>
{
    /// <summary>
    /// Ids the tests expect the program's seed data to hold.
    /// </summary>
    protected static readonly Guid Project1 = new("00000000-0000-0000-0000-000000000001");
    protected static readonly Guid Order1 = new("00000000-0000-0000-0000-000000000011");
    protected static readonly Guid Order2 = new("00000000-0000-0000-0000-000000000012");

    protected readonly CpmFactory Factory = factory;
    protected readonly HttpClient Client = factory.CreateClient();

    /// <summary>
    /// Each call resolves the service from a new scope.
    /// </summary>
    protected T Service<T>() => Factory.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    /// <summary>
    /// Reads the value of the hidden antiforgery input; if the page has none, the match fails and
    /// the result is empty.
    /// </summary>
    protected async Task<string> TokenAsync(string url) =>
        Regex.Match(await Client.GetStringAsync(url), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;

    /// <summary>
    /// Posts the form of the page at url, as the browser does after opening it.
    /// </summary>
    protected async Task<HttpStatusCode> PostFormAsync(string url, params (string, string)[] fields) =>
        (await Client.PostAsync(url, new FormUrlEncodedContent(fields.Append(("__RequestVerificationToken", await TokenAsync(url)))
            .Select(field => KeyValuePair.Create(field.Item1, field.Item2))))).StatusCode;

    /// <summary>
    /// Prefixes /api/app/ and returns the elements of the response's "items" array.
    /// </summary>
    protected async Task<JsonElement[]> ListAsync(string url) =>
        [.. (await Client.GetFromJsonAsync<JsonElement>("/api/app/" + url)).GetProperty("items").EnumerateArray()];

    /// <summary>
    /// Each value is the property's JsonElement.ToString, so strings come back bare and numbers as
    /// their raw text.
    /// </summary>
    protected async Task<string[]> ValuesAsync(string url, string name) => [.. (await ListAsync(url)).Select(item => item.GetProperty(name).ToString())];
}
