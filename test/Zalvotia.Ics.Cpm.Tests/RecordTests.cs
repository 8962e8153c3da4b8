/*
 * Tests for creating production records from a picked component and for how records hold
 * pedestals. Components are made through the component service with UniqueNo code-1. Free
 * pedestals are read through the pedestal service, so each check sees which pedestals are taken at
 * that moment.
 */
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;

namespace Zalvotia.Ics.Cpm.Tests;

public class RecordTests(CpmFactory factory) : CpmTestBase(factory)
{
    private async Task<Guid> CreateComponentAsync(string code) =>
        (await Service<ICpmComponentAppService>().CreateAsync(new CreateUpdateCpmComponentDto { OrderId = Order1, Code = code, UniqueNo = code + "-1" })).Id;

    /// <summary>
    /// Passing a record id also counts that record's own pedestal as free.
    /// </summary>
    private async Task<Guid[]> FreePedestalsAsync(Guid? id = null) =>
        [.. (await Service<IPrefabricationYardPedestalAppService>().GetAllFreeListAsync(id)).Items.Select(pedestal => pedestal.Id)];

    [Fact]
    public async Task ARecordForThePickedComponentIsSavedAndListed()
    {
        // The record page links to the single picker with URL-encoded targets; the & is
        // HTML-encoded in the markup as &amp;.
        Assert.Contains("ComponentSelectedOne?BackUrl=%2FCpm%2FRecords%2FCpmRecord&amp;BackFormUrl=Cpm%2FRecords%2FCpmRecord%2FCreateOneModal",
            await Client.GetStringAsync("/Cpm/Records/CpmRecord"));
        var url = $"/Cpm/Records/CpmRecord/CreateOneModal?SelectedComponentId={await CreateComponentAsync("REC1")}";
        var html = await Client.GetStringAsync(url);
        // The form shows the picked component's UniqueNo and today's date as its default record
        // time.
        Assert.Contains("value=\"REC1-1\"", html);
        Assert.Contains($"value=\"{DateTime.Today:yyyy-MM-dd}\"", html);
        // At least one free pedestal must exist; the first one is expected among the form's
        // options.
        var pedestal = (await FreePedestalsAsync())[0];
        Assert.Contains($"<option value=\"{pedestal}\">", html);

        Assert.Equal(HttpStatusCode.NoContent, await PostFormAsync(url, ("ViewModel.RecordTime", "2026-12-01"), ("ViewModel.PedestalId", pedestal.ToString())));

        Assert.Contains("REC1", await ValuesAsync("cpm-record", "cpmComponentCode"));
        // Once the record is saved, its pedestal is no longer listed as free.
        Assert.DoesNotContain(pedestal, await FreePedestalsAsync());
    }

    [Fact]
    public async Task ABlankPedestalIsRefused()
    {
        var url = $"/Cpm/Records/CpmRecord/CreateOneModal?SelectedComponentId={await CreateComponentAsync("REC2")}";

        // A blank pedestal answers 400 Bad Request and no record is saved.
        Assert.Equal(HttpStatusCode.BadRequest, await PostFormAsync(url, ("ViewModel.RecordTime", "2026-12-01"), ("ViewModel.PedestalId", "")));

        Assert.DoesNotContain("REC2", await ValuesAsync("cpm-record", "cpmComponentCode"));
    }

    [Fact]
    public async Task APedestalIsTakenUntilItsComponentIsInTheGodownExceptForItsOwnRecord()
    {
        var component = await CreateComponentAsync("REC3");
        var pedestal = (await FreePedestalsAsync())[0];
        // The record is made through the service directly, so its id can be passed as the
        // exception below.
        var record = await Service<ICpmRecordAppService>().CreateAsync(new CreateCpmRecordDto { CpmComponentId = component, RecordTime = DateTime.Today, PedestalId = pedestal });

        // The pedestal is taken for everyone except the record that holds it.
        Assert.DoesNotContain(pedestal, await FreePedestalsAsync());
        Assert.Contains(pedestal, await FreePedestalsAsync(record.Id));

        // Entering the component into the godown frees its pedestal again.
        await Service<ICpmGodownEntryDetailAppService>().CreateAsync(new CreateUpdateCpmGodownEntryDetailDto { CpmComponentId = component });

        Assert.Contains(pedestal, await FreePedestalsAsync());
    }
}
