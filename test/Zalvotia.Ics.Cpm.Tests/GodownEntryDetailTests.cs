/*
 * Tests creating, filtering and editing godown entry details through the modal forms and the JSON
 * list API.
 */
namespace Zalvotia.Ics.Cpm.Tests;

public class GodownEntryDetailTests(CpmFactory factory) : CpmTestBase(factory)
{
    [Fact]
    public async Task DetailsAreCreatedFilteredAndEdited()
    {
        const string url = "/Cpm/InventoryManagement/CpmGodownEntryDetail/";
        Assert.Contains("CpmGodownEntryDetailFilter.BillId", await Client.GetStringAsync(url));
        // Random ids stand for the bills and components, so this test expects details to be saved
        // for ids that exist in no other table.
        var (bill1, bill2, bill3, component1, component2) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        foreach (var (bill, component) in new[] { (bill1, component1), (bill2, component2) })
        {
            Assert.Equal(HttpStatusCode.NoContent, await PostFormAsync(url + "CreateModal", ("ViewModel.BillId", bill.ToString()), ("ViewModel.CpmComponentId", component.ToString())));
        }

        // Filtering by bill1 must return only the detail made with component1.
        Assert.Equal([component1.ToString()], await ValuesAsync($"cpm-godown-entry-detail?BillId={bill1}", "cpmComponentId"));
        // Assert.Single both checks that exactly one detail has component2 and returns its id.
        var id = Assert.Single(await ValuesAsync($"cpm-godown-entry-detail?CpmComponentId={component2}", "id"));
        Assert.Contains($"value=\"{bill2}\"", await Client.GetStringAsync(url + "EditModal?Id=" + id));

        // Moves the detail from bill2 to bill3, keeping its component.
        Assert.Equal(HttpStatusCode.NoContent, await PostFormAsync(url + "EditModal?Id=" + id, ("ViewModel.BillId", bill3.ToString()), ("ViewModel.CpmComponentId", component2.ToString())));

        // After the move bill2 has no details left and bill3 has exactly the edited one.
        Assert.Empty(await ListAsync($"cpm-godown-entry-detail?BillId={bill2}"));
        Assert.Equal([id], await ValuesAsync($"cpm-godown-entry-detail?BillId={bill3}", "id"));
    }
}
