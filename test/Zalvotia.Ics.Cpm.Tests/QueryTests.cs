using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Orders.Dtos;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;

namespace Zalvotia.Ics.Cpm.Tests;

public class QueryTests : CpmTestBase
{
    public QueryTests(CpmFactory factory) : base(factory)
    {
    }

    [Fact]
    public async Task MaterialsAreFoundByPartsOfCodeNameAndModel()
    {
        Assert.Contains("CpmComponentFilter.Name", await Client.GetStringAsync("/Cpm/Materials/CpmMaterialQuery"));

        Assert.Equal(4, (await ListAsync("/api/app/cpm-material")).Length);
        Assert.Equal(new[] { "M002" }, Values(await ListAsync("/api/app/cpm-material?Name=钢筋"), "code"));
        Assert.Equal(new[] { "M003" }, Values(await ListAsync("/api/app/cpm-material?Code=M00&Model=5-25"), "code"));
        Assert.Empty(await ListAsync("/api/app/cpm-material?Name=钢筋&Model=5-25"));
    }

    /// <summary>
    /// One row per type of the project's components recorded that day, with the cubic metres of their details.
    /// </summary>
    [Fact]
    public async Task TheDaylyReportCountsTheProjectsComponentsRecordedThatDay()
    {
        var html = await Client.GetStringAsync("/Cpm/Reports/Dayly");
        Assert.Contains($"<option value=\"{Project2}\">港区码头项目</option>", html);
        Assert.Contains($"value=\"{DateTime.Today:yyyy-MM-dd}\"", html);
        var details = Service<ICpmOrderDetailAppService>();
        await details.ImportCreateAndCreateComponents(new CreateCpmOrderDetailDto { OrderId = Order1, NewComponentType = "梁", Code = "DL1", Count = 3, CubicMeter = 1.5f });
        await details.ImportCreateAndCreateComponents(new CreateCpmOrderDetailDto { OrderId = Order1, NewComponentType = "板", Code = "DB1", Count = 1, CubicMeter = 0.5f });
        await details.ImportCreateAndCreateComponents(new CreateCpmOrderDetailDto { OrderId = Order2, NewComponentType = "梁", Code = "DL2", Count = 1, CubicMeter = 2f });
        var components = (await Service<ICpmComponentAppService>().GetListAsync(new GetCpmComponentListDto())).Items.ToDictionary(component => component.UniqueNo);
        var records = Service<ICpmRecordAppService>();
        foreach (var (uniqueNo, day) in new[] { ("DL1-1", 0), ("DL1-2", 0), ("DL1-3", -1), ("DB1-1", 0), ("DL2-1", 0) })
        {
            await records.CreateAsync(new CreateCpmRecordDto { CpmComponentId = components[uniqueNo].Id, RecordTime = DateTime.Today.AddDays(day).AddHours(9), PedestalId = Guid.NewGuid() });
        }

        var report = await ListAsync($"/api/app/cpm-dayly-report?ProjectId={Project1}&Date={DateTime.Today:yyyy-MM-dd}");

        var rows = report.ToDictionary(row => row.GetProperty("newComponentType").GetString(), row => $"{row.GetProperty("count")} {row.GetProperty("cubicMeter")}");
        Assert.Equal(2, rows.Count);
        Assert.Equal("2 3", rows["梁"]);
        Assert.Equal("1 0.5", rows["板"]);
        Assert.Equal(new[] { "1" }, Values(await ListAsync($"/api/app/cpm-dayly-report?ProjectId={Project2}&Date={DateTime.Today:yyyy-MM-dd}"), "count"));
    }
}
