using System;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;

namespace Zalvotia.Ics.Cpm.Tests;

public class GodownEntryDetailTests : CpmTestBase
{
    public GodownEntryDetailTests(CpmFactory factory) : base(factory)
    {
    }

    [Fact]
    public async Task DetailsAreCreatedFilteredAndEdited()
    {
        Assert.Contains("CpmGodownEntryDetailFilter.BillId", await Client.GetStringAsync("/Cpm/InventoryManagement/CpmGodownEntryDetail"));
        var components = Service<ICpmComponentAppService>();
        var first = await components.CreateAsync(new CreateUpdateCpmComponentDto { OrderId = Order1, Code = "GD1" });
        var second = await components.CreateAsync(new CreateUpdateCpmComponentDto { OrderId = Order1, Code = "GD2" });
        var (bill1, bill2, bill3) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        foreach (var (bill, component) in new[] { (bill1, first.Id), (bill2, second.Id) })
        {
            var created = await PostFormAsync("/Cpm/InventoryManagement/CpmGodownEntryDetail/CreateModal",
                ("ViewModel.BillId", bill.ToString()), ("ViewModel.CpmComponentId", component.ToString()));
            Assert.Equal(HttpStatusCode.NoContent, created.StatusCode);
        }

        var byBill = Assert.Single(await ListAsync($"/api/app/cpm-godown-entry-detail?BillId={bill1}"));
        Assert.Equal("GD1", byBill.GetProperty("cpmComponentCode").GetString());
        var byComponent = Assert.Single(await ListAsync($"/api/app/cpm-godown-entry-detail?CpmComponentId={second.Id}"));
        Assert.Equal(bill2.ToString(), byComponent.GetProperty("billId").GetString());

        var url = $"/Cpm/InventoryManagement/CpmGodownEntryDetail/EditModal?Id={byBill.GetProperty("id").GetString()}";
        Assert.Contains($"value=\"{bill1}\"", await Client.GetStringAsync(url));
        var edited = await PostFormAsync(url, ("ViewModel.BillId", bill3.ToString()), ("ViewModel.CpmComponentId", first.Id.ToString()));

        Assert.Equal(HttpStatusCode.NoContent, edited.StatusCode);
        Assert.Empty(await ListAsync($"/api/app/cpm-godown-entry-detail?BillId={bill1}"));
        Assert.Equal("GD1", Assert.Single(await ListAsync($"/api/app/cpm-godown-entry-detail?BillId={bill3}")).GetProperty("cpmComponentCode").GetString());
    }
}
