using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;

namespace Zalvotia.Ics.Cpm.Tests;

public class RecordTests : CpmTestBase
{
    public RecordTests(CpmFactory factory) : base(factory)
    {
    }

    private Task<CpmComponentDto> CreateComponentAsync(string code) =>
        Service<ICpmComponentAppService>().CreateAsync(new CreateUpdateCpmComponentDto { OrderId = Order1, Code = code, UniqueNo = code + "-1" });

    private async Task<Guid[]> FreePedestalsAsync(Guid? id = null) =>
        (await Service<IPrefabricationYardPedestalAppService>().GetAllFreeListAsync(id)).Items.Select(pedestal => pedestal.Id).ToArray();

    [Fact]
    public async Task ARecordForThePickedComponentIsSavedAndListed()
    {
        Assert.Contains("ComponentSelectedOne?BackUrl=%2FCpm%2FRecords%2FCpmRecord&amp;BackFormUrl=Cpm%2FRecords%2FCpmRecord%2FCreateOneModal",
            await Client.GetStringAsync("/Cpm/Records/CpmRecord"));
        var component = await CreateComponentAsync("REC1");
        var url = $"/Cpm/Records/CpmRecord/CreateOneModal?SelectedComponentId={component.Id}";
        var html = await Client.GetStringAsync(url);
        Assert.Contains("value=\"REC1-1\"", html);
        Assert.Contains($"value=\"{DateTime.Today:yyyy-MM-dd}\"", html);
        var pedestal = (await FreePedestalsAsync())[0];
        Assert.Contains($"<option value=\"{pedestal}\">", html);

        var response = await PostFormAsync(url, ("ViewModel.RecordTime", "2026-12-01"), ("ViewModel.PedestalId", pedestal.ToString()), ("ViewModel.Remark", "首件"));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        var record = Assert.Single(await ListAsync("/api/app/cpm-record"), item => item.GetProperty("cpmComponentCode").GetString() == "REC1");
        Assert.Equal("首件", record.GetProperty("remark").GetString());
        Assert.DoesNotContain(pedestal, await FreePedestalsAsync());
    }

    [Fact]
    public async Task ABlankPedestalIsRefused()
    {
        var component = await CreateComponentAsync("REC2");

        var response = await PostFormAsync($"/Cpm/Records/CpmRecord/CreateOneModal?SelectedComponentId={component.Id}",
            ("ViewModel.RecordTime", "2026-12-01"), ("ViewModel.PedestalId", ""));

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains("ViewModel.PedestalId", await response.Content.ReadAsStringAsync());
        Assert.DoesNotContain(await ListAsync("/api/app/cpm-record"), item => item.GetProperty("cpmComponentCode").GetString() == "REC2");
    }

    /// <summary>
    /// A record takes its pedestal until a godown-entry detail holds its component; the record being edited
    /// takes none.
    /// </summary>
    [Fact]
    public async Task APedestalIsTakenUntilItsComponentIsInTheGodown()
    {
        var component = await CreateComponentAsync("REC3");
        var pedestal = (await FreePedestalsAsync())[0];
        var record = await Service<ICpmRecordAppService>().CreateAsync(new CreateCpmRecordDto { CpmComponentId = component.Id, RecordTime = DateTime.Today, PedestalId = pedestal });

        Assert.DoesNotContain(pedestal, await FreePedestalsAsync());
        Assert.Contains(pedestal, await FreePedestalsAsync(record.Id));

        await Service<ICpmGodownEntryDetailAppService>().CreateAsync(new CreateUpdateCpmGodownEntryDetailDto { BillId = Guid.NewGuid(), CpmComponentId = component.Id });

        Assert.Contains(pedestal, await FreePedestalsAsync());
    }
}
