using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Zalvotia.Ics.Cpm.Tests;

/// <summary>
/// The program on a throw-away SQLite file.
/// </summary>
public class CpmFactory : WebApplicationFactory<Program>
{
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"cpm-test-{Guid.NewGuid()}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseSetting("ConnectionStrings:Default", $"Data Source={_file}");

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        File.Delete(_file);
    }
}

public abstract class CpmTestBase : IClassFixture<CpmFactory>
{
    protected static readonly Guid Project1 = new("00000000-0000-0000-0000-000000000001");
    protected static readonly Guid Project2 = new("00000000-0000-0000-0000-000000000002");
    protected static readonly Guid Order1 = new("00000000-0000-0000-0000-000000000011");
    protected static readonly Guid Order2 = new("00000000-0000-0000-0000-000000000012");

    protected readonly CpmFactory Factory;
    protected readonly HttpClient Client;

    protected CpmTestBase(CpmFactory factory)
    {
        Factory = factory;
        Client = factory.CreateClient();
    }

    protected T Service<T>() => Factory.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    protected async Task<string> TokenAsync(string url) =>
        Regex.Match(await Client.GetStringAsync(url), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;

    /// <summary>
    /// Posts the form of the page at url, as the browser does after opening it.
    /// </summary>
    protected async Task<HttpResponseMessage> PostFormAsync(string url, params (string Name, string Value)[] fields)
    {
        var token = await TokenAsync(url);
        var form = fields.Append(("__RequestVerificationToken", token)).Select(field => new System.Collections.Generic.KeyValuePair<string, string>(field.Item1, field.Item2));
        return await Client.PostAsync(url, new FormUrlEncodedContent(form));
    }

    protected async Task<JsonElement[]> ListAsync(string url) =>
        (await Client.GetFromJsonAsync<JsonElement>(url)).GetProperty("items").EnumerateArray().ToArray();

    protected static string[] Values(JsonElement[] items, string name) => items.Select(item => item.GetProperty(name).ToString()).ToArray();
}
