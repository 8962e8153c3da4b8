using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Zalvotia.Ics.Cpm.Tests;

public class OrderTests : CpmTestBase
{
    public OrderTests(CpmFactory factory) : base(factory)
    {
    }

    [Fact]
    public async Task HomeListsTheSeededOrdersWithTheirPages()
    {
        var html = await Client.GetStringAsync("/");

        Assert.Contains("WT-2026-001", html);
        Assert.Contains("WT-2026-002", html);
        Assert.Contains($"/Cpm/Orders/CpmOrderDetail?OrderId={Order1}", html);
        Assert.Contains($"/Cpm/InventoryManagement/CpmComponent?OrderId={Order2}", html);
    }

    [Fact]
    public async Task AnUnknownOrderAnswers404()
    {
        var response = await Client.GetAsync($"/Cpm/Orders/CpmOrderDetail?OrderId={Guid.NewGuid()}");

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
    }

    [Fact]
    public async Task DetailPageShowsTheOrderAndOpensItsImport()
    {
        var html = await Client.GetStringAsync($"/Cpm/Orders/CpmOrderDetail?OrderId={Order2}");

        Assert.Contains("WT-2026-002", html);
        Assert.Contains("港区码头项目", html);
        Assert.Contains($"ImportModal?OrderId={Order2}", html);
    }

    /// <summary>
    /// Rows from the fourth on; a blank type carries down; a count of 0 is dropped but its type is made;
    /// a second import of the same code numbers its components on.
    /// </summary>
    [Theory]
    [InlineData(".xlsx")]
    [InlineData(".xls")]
    public async Task ImportSavesDetailsNewTypesAndNumberedComponents(string extension)
    {
        var beam = "梁" + extension.Length;
        var slab = "板" + extension.Length;
        var code = "KL" + extension.Length;
        var workbook = Workbook(extension, new object[] { beam, code, "300x600", 2, 1.5, "S1", "C40", "" },
            new object[] { "", code + "B", "300x500", 1, 1.2, "S1", "C40", "" },
            new object[] { slab, "B" + extension.Length, "3000x1200", 0, 0.8, "S2", "C30", "" });
        await PostFormAsync("/Account/Login", ("UserName", "tester"));

        Assert.Equal(HttpStatusCode.NoContent, (await ImportAsync(workbook, extension)).StatusCode);
        Assert.Equal(HttpStatusCode.NoContent, (await ImportAsync(workbook, extension)).StatusCode);

        var details = (await ListAsync($"/api/app/cpm-order-detail?orderId={Order1}")).Where(detail => detail.GetProperty("code").GetString().StartsWith(code)).ToArray();
        Assert.Equal(new[] { code, code, code + "B", code + "B" }, Values(details, "code"));
        Assert.All(details, detail => Assert.Equal(beam, detail.GetProperty("newComponentType").GetString()));
        var types = Values(await ListAsync("/api/app/cpm-new-component-type"), "text");
        Assert.Single(types, beam);
        Assert.Single(types, slab);
        var components = await ListAsync($"/api/app/cpm-component?OrderId={Order1}&Code={code}");
        Assert.Equal(new[] { $"{code}-1", $"{code}-2", $"{code}-3", $"{code}-4", $"{code}B-1", $"{code}B-2" }, Values(components, "uniqueNo"));
    }

    [Fact]
    public async Task AnAnonymousImportIsSentToSignInAndImportsNothing()
    {
        var client = Factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        var content = new MultipartFormDataContent
        {
            { new StringContent(Order2.ToString()), "ViewModel.OrderId" },
            { new ByteArrayContent(Workbook(".xlsx", new object[] { "梁", "ANON", "", 1, 1.0, "", "", "" })), "UploadFile", "a.xlsx" }
        };

        var response = await client.PostAsync($"/Cpm/Orders/CpmOrderDetail/ImportModal?OrderId={Order2}", content);

        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Contains("/Account/Login", response.Headers.Location.ToString());
        Assert.Empty(await ListAsync($"/api/app/cpm-component?Code=ANON"));
    }

    private async Task<HttpResponseMessage> ImportAsync(byte[] workbook, string extension)
    {
        var url = $"/Cpm/Orders/CpmOrderDetail/ImportModal?OrderId={Order1}";
        var html = await Client.GetStringAsync(url);
        Assert.Contains("WT-2026-001", html);
        var content = new MultipartFormDataContent
        {
            { new StringContent(Order1.ToString()), "ViewModel.OrderId" },
            { new StringContent(await TokenAsync(url)), "__RequestVerificationToken" },
            { new ByteArrayContent(workbook), "UploadFile", "order" + extension }
        };
        return await Client.PostAsync(url, content);
    }

    private static byte[] Workbook(string extension, params object[][] lines)
    {
        IWorkbook workbook = extension == ".xlsx" ? new XSSFWorkbook() : new HSSFWorkbook();
        var sheet = workbook.CreateSheet();
        for (var header = 0; header < 3; header++)
        {
            sheet.CreateRow(header).CreateCell(0).SetCellValue("表头");
        }
        for (var line = 0; line < lines.Length; line++)
        {
            var row = sheet.CreateRow(line + 3);
            for (var cell = 0; cell < 8; cell++)
            {
                if (lines[line][cell] is string text)
                {
                    row.CreateCell(cell).SetCellValue(text);
                }
                else
                {
                    row.CreateCell(cell).SetCellValue(Convert.ToDouble(lines[line][cell]));
                }
            }
        }
        using var stream = new MemoryStream();
        workbook.Write(stream);
        return stream.ToArray();
    }
}
