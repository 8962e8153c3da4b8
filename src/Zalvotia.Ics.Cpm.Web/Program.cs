/*
 * Starts the web app. It registers Razor pages, localization and the application services, and
 * creates the SQLite database with its seed rows if needed. It then sets up the middleware and the
 * JSON list endpoints the pages' scripts call. The EntityNotFoundException handler runs first, so
 * lookups anywhere later in the pipeline reach it.
 */
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.WebEncoders;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.Cpm;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Materials;
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Reports;
using Zalvotia.Ics.Cpm.Reports.Dtos;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddAbpStandIns(Path.Combine(builder.Environment.ContentRootPath, "Localization", "zh-Hans.json"));
builder.Services.AddRazorPages().AddDataAnnotationsLocalization();
// Allowing all Unicode ranges keeps Chinese text as plain characters in rendered HTML instead of
// numeric escapes.
builder.Services.Configure<WebEncoderOptions>(options => options.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All));
// The connection string named Default in configuration chooses the SQLite database.
builder.Services.AddCpmApplication(builder.Configuration.GetConnectionString("Default"));

var app = builder.Build();
// A scope is needed because the context is scoped. EnsureCreated builds the schema and HasData
// rows only when the database does not exist yet, and leaves an existing database untouched.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<CpmDbContext>().Database.EnsureCreated();
}

// A missing entity answers 404, as the framework does.
app.Use(async (context, next) =>
{
    try
    {
        await next();
    }
    catch (EntityNotFoundException)
    {
        // Only the status code is set; the body stays empty.
        context.Response.StatusCode = StatusCodes.Status404NotFound;
    }
});
// Static files are served before authentication runs, so they need no signed-in user.
app.UseStaticFiles();
app.UseAuthentication();
app.UseAuthorization();
app.MapRazorPages();

// The lists that the page scripts read, straight from the app services.
var api = app.MapGroup("/api/app");
api.MapGet("cpm-order", (ICpmOrderAppService service) => service.GetListAsync());
// orderId binds from the query string, and since it is a non-nullable Guid, a request without it
// is rejected with 400.
api.MapGet("cpm-order-detail", (Guid orderId, ICpmOrderDetailAppService service) => service.GetListAsync(orderId));
api.MapGet("cpm-new-component-type", (ICpmNewComponentTypeAppService service) => service.GetAllListAsync());
// [AsParameters] binds each DTO property from the query-string value of the same name, so an
// absent value leaves that filter null.
api.MapGet("cpm-component", ([AsParameters] GetCpmComponentListDto input, ICpmComponentAppService service) => service.GetListAsync(input));
api.MapGet("cpm-godown-entry-detail", ([AsParameters] GetCpmGodownEntryDetailListDto input, ICpmGodownEntryDetailAppService service) => service.GetListAsync(input));
api.MapGet("cpm-record", (ICpmRecordAppService service) => service.GetListAsync());
api.MapGet("cpm-material", ([AsParameters] GetCpmMaterialListDto input, ICpmMaterialAppService service) => service.GetListAsync(input));
api.MapGet("cpm-dayly-report", ([AsParameters] GetDaylyReportDto input, ICpmDaylyReportAppService service) => service.GetListAsync(input));

app.Run();

public partial class Program
{
}
