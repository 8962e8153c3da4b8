/*
 * Tests for the order pages and for importing order details from a workbook. Workbook builds an
 * .xlsx or .xls file in memory, and ImportAsync posts it as multipart form data to the import
 * modal of Order1. The signed-in import is checked through the order-detail, component-type and
 * component lists; the anonymous one must be sent to sign in and import nothing.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Zalvotia.Ics.Cpm.Tests;

public class OrderTests(CpmFactory factory) : CpmTestBase(factory)
{
    [Fact]
    public async Task HomeListsTheSeededOrdersWithTheirPages()
    {
        var html = await Client.GetStringAsync("/");

        Assert.Contains("WT-2026-001", html);
        Assert.Contains($"/Cpm/Orders/CpmOrderDetail?OrderId={Order1}", html);
        Assert.Contains($"/Cpm/InventoryManagement/CpmComponent?OrderId={Order2}", html);
    }

    [Fact]
    public async Task TheDetailPageShowsTheOrderAndAnUnknownOneAnswers404()
    {
        var html = await Client.GetStringAsync($"/Cpm/Orders/CpmOrderDetail?OrderId={Order2}");

        Assert.Contains("WT-2026-002", html);
        Assert.Contains("港区码头项目", html);
        // A random order id is expected to answer 404 Not Found instead of an empty page.
        Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync($"/Cpm/Orders/CpmOrderDetail?OrderId={Guid.NewGuid()}")).StatusCode);
    }

    /// <summary>
    /// A blank type carries down; a count of 0 is dropped but its type is made; a second import of the same
    /// code numbers its components on.
    /// </summary>
    [Theory]
    [InlineData(".xlsx")]
    [InlineData(".xls")]
    [InlineData(".XLSX")]
    public async Task ImportSavesDetailsNewTypesAndNumberedComponents(string extension)
    {
        // Names carry the extension so that each theory case, sharing one database, makes its own
        // types and codes, for example "梁.xlsx" and ".xlsxKL".
        var (beam, slab, code) = ("梁" + extension, "板" + extension, extension + "KL");
        // Row 1 gives the type, code ".xlsxKL", count 2 and 1.5; row 2 leaves the type blank and
        // counts 1; row 3 has a new type and a count of 0.
        var workbook = Workbook(extension, [beam, code, "300x600", 2, 1.5, "S1", "C40", ""], ["", code + "B", "", 1, 1.2, "", "", ""],
            [slab, "B" + extension.Length, "", 0, 0.8, "", "", ""]);
        // Only a user name is posted; the client then carries the sign-in cookie into the imports.
        await PostFormAsync("/Account/Login", ("UserName", "tester"));

        // The workbook is imported twice to check that the second import numbers components on
        // from the first.
        for (var import = 0; import < 2; import++)
        {
            Assert.Equal(HttpStatusCode.NoContent, (await ImportAsync(Client, workbook, extension, await TokenAsync(ImportUrl))).StatusCode);
        }

        var details = (await ListAsync($"cpm-order-detail?orderId={Order1}")).Where(detail => detail.GetProperty("code").GetString().StartsWith(code));
        // Each import adds one detail per counted row, so two imports give two details per code;
        // the slab row with count 0 adds none.
        Assert.Equal([code, code, code + "B", code + "B"], details.Select(detail => detail.GetProperty("code").GetString()));
        Assert.All(details, detail => Assert.Equal(beam, detail.GetProperty("newComponentType").GetString()));
        var types = await ValuesAsync("cpm-new-component-type", "text");
        Assert.Single(types, beam);
        Assert.Single(types, slab);
        // The Code filter also matches code+"B"; 2 + 2 components of code give -1 to -4 and 1 + 1
        // of code+"B" give -1 and -2.
        Assert.Equal([$"{code}-1", $"{code}-2", $"{code}-3", $"{code}-4", $"{code}B-1", $"{code}B-2"], await ValuesAsync($"cpm-component?Code={code}", "uniqueNo"));
    }

    [Fact]
    public async Task AnAnonymousImportIsSentToSignInAndImportsNothing()
    {
        // Redirects are not followed, so the sign-in redirect itself can be checked.
        var client = Factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

        // No token is sent, since the anonymous client has not opened the page.
        var response = await ImportAsync(client, Workbook(".xlsx", ["梁", "ANON", "", 1, 1, "", "", ""]), ".xlsx", "");

        Assert.Contains("/Account/Login", response.Headers.Location.ToString());
        Assert.Empty(await ListAsync("cpm-component?Code=ANON"));
    }

    private static readonly string ImportUrl = $"/Cpm/Orders/CpmOrderDetail/ImportModal?OrderId={Order1}";

    /// <summary>
    /// The file name carries the extension.
    /// </summary>
    private static Task<HttpResponseMessage> ImportAsync(HttpClient client, byte[] workbook, string extension, string token) =>
        client.PostAsync(ImportUrl, new MultipartFormDataContent
        {
            { new StringContent(Order1.ToString()), "ViewModel.OrderId" },
            { new StringContent(token), "__RequestVerificationToken" },
            { new ByteArrayContent(workbook), "UploadFile", "order" + extension }
        });

    /// <summary>
    /// Three header rows, then a row of eight cells per line.
    /// </summary>
    private static byte[] Workbook(string extension, params object[][] lines)
    {
        // The extension is lowered, so ".XLSX" also gets an XSSF (.xlsx) workbook and anything
        // else an HSSF (.xls) one.
        IWorkbook workbook = extension.ToLowerInvariant() == ".xlsx" ? new XSSFWorkbook() : new HSSFWorkbook();
        var sheet = workbook.CreateSheet();
        for (var row = 0; row < 3 + lines.Length; row++)
        {
            var sheetRow = sheet.CreateRow(row);
            // Each header row holds a single text cell; line rows start at index 3.
            object[] cells = row < 3 ? ["表头"] : lines[row - 3];
            for (var cell = 0; cell < cells.Length; cell++)
            {
                // Strings become text cells and every other value a numeric cell, so the count 2
                // is stored as 2.0.
                if (cells[cell] is string text)
                {
                    sheetRow.CreateCell(cell).SetCellValue(text);
                }
                else
                {
                    sheetRow.CreateCell(cell).SetCellValue(Convert.ToDouble(cells[cell]));
                }
            }
        }
        // The workbook is written to memory and returned as the bytes to upload.
        using var stream = new MemoryStream();
        workbook.Write(stream);
        return stream.ToArray();
    }
}
