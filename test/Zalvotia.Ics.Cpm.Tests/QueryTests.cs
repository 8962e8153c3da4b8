/*
 * Tests for the material query and the daily report. The report test makes order details and their
 * components through the order-detail service, records some of them, then reads the report through
 * the JSON list API.
 */
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Orders.Dtos;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;

namespace Zalvotia.Ics.Cpm.Tests;

public class QueryTests(CpmFactory factory) : CpmTestBase(factory)
{
    [Fact]
    public async Task MaterialsAreFoundByPartsOfCodeNameAndModel()
    {
        Assert.Contains("CpmComponentFilter.Name", await Client.GetStringAsync("/Cpm/Materials/CpmMaterialQuery"));

        // Four materials are expected from the seed data.
        Assert.Equal(4, (await ListAsync("cpm-material")).Length);
        // Filters match parts of a value and combine with AND, so a name filter plus an unrelated
        // model filter finds nothing.
        Assert.Equal(["M002"], await ValuesAsync("cpm-material?Name=钢筋", "code"));
        Assert.Equal(["M003"], await ValuesAsync("cpm-material?Code=M00&Model=5-25", "code"));
        Assert.Empty(await ListAsync("cpm-material?Name=钢筋&Model=5-25"));
    }

    /// <summary>
    /// One row per type of the project's components recorded that day, with the cubic metres of their details.
    /// </summary>
    [Fact]
    public async Task TheDaylyReportCountsTheProjectsComponentsRecordedThatDay()
    {
        Assert.Contains($"value=\"{DateTime.Today:yyyy-MM-dd}\"", await Client.GetStringAsync("/Cpm/Reports/Dayly"));
        // Each tuple imports a detail and, from its count, components numbered like DL1-1 to
        // DL1-3.
        foreach (var (order, type, code, count, cubicMeter) in new[] { (Order1, "梁", "DL1", 3, 1.5f), (Order1, "板", "DB1", 1, 0.5f), (Order2, "梁", "DL2", 1, 2f) })
        {
            await Service<ICpmOrderDetailAppService>().ImportCreateAndCreateComponents(
                new CreateCpmOrderDetailDto { OrderId = order, NewComponentType = type, Code = code, Count = count, CubicMeter = cubicMeter });
        }
        // ToDictionary throws on a repeated UniqueNo, so these codes must be new to the database.
        var components = (await Service<ICpmComponentAppService>().GetListAsync(new GetCpmComponentListDto())).Items.ToDictionary(component => component.UniqueNo);
        foreach (var (uniqueNo, day) in new[] { ("DL1-1", 0), ("DL1-2", 0), ("DL1-3", -1), ("DB1-1", 0), ("DL2-1", 0) })
        {
            // Records are made at 9:00 on today, or on the day before for offset -1.
            await Service<ICpmRecordAppService>().CreateAsync(new CreateCpmRecordDto { CpmComponentId = components[uniqueNo].Id, RecordTime = DateTime.Today.AddDays(day).AddHours(9) });
        }

        var report = await ListAsync($"cpm-dayly-report?ProjectId={Project1}&Date={DateTime.Today:yyyy-MM-dd}");

        // 梁 counts 2 (DL1-1, DL1-2): DL1-3 is a day early, and DL2-1 is left out because Order2 is
        // not in Project1. Its volume is 2 × 1.5 = 3; 板 is 1 × 0.5.
        Assert.Equal(new Dictionary<string, string> { ["梁"] = "2 3", ["板"] = "1 0.5" },
            report.ToDictionary(row => row.GetProperty("newComponentType").GetString(), row => $"{row.GetProperty("count")} {row.GetProperty("cubicMeter")}"));
    }
}
