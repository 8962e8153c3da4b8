/*
 * Integration tests for the component pages, the two component pickers and the starred-component
 * query. Each test works against the class fixture's database through the running program.
 * Components are made either through the app service or by posting a modal's form. Results are
 * checked through the JSON list API, whose Code filter matches any part of a code. Rows from
 * earlier tests in the class stay in the database, so every test picks its own codes and filters
 * on them.
 */
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;

namespace Zalvotia.Ics.Cpm.Tests;

public class ComponentTests(CpmFactory factory) : CpmTestBase(factory)
{
    /// <summary>
    /// Returns the new id as a string so it can be compared with the "id" values that ValuesAsync
    /// reads from the list API.
    /// </summary>
    private async Task<string> CreateAsync(string code, Guid order, string type = "柱", bool instar = false) =>
        (await Service<ICpmComponentAppService>().CreateAsync(new CreateUpdateCpmComponentDto { OrderId = order, Code = code, NewComponentType = type, Instar = instar })).Id.ToString();

    [Fact]
    public async Task TheOrdersComponentPageCreatesAListedComponent()
    {
        // The order's component page is expected to show the code of the order Order2 seeds.
        Assert.Contains("WT-2026-002", await Client.GetStringAsync($"/Cpm/InventoryManagement/CpmComponent?OrderId={Order2}"));

        // A successful modal post answers 204 No Content; the posted UniqueNo is what the list
        // check below looks for.
        Assert.Equal(HttpStatusCode.NoContent, await PostFormAsync("/Cpm/InventoryManagement/CpmComponent/CreateModal",
            ("ViewModel.OrderId", Order2.ToString()), ("ViewModel.Code", "NEW1"), ("ViewModel.ProjectInCodeNo", "7"), ("ViewModel.UniqueNo", "NEW1-7")));

        Assert.Equal(["NEW1-7"], await ValuesAsync($"cpm-component?OrderId={Order2}&Code=NEW1", "uniqueNo"));
    }

    [Fact]
    public async Task EditModalShowsTheComponentAndSavesOnlyItsStar()
    {
        // The same URL with the new id is fetched for the form and posted to, so PostFormAsync
        // reads its antiforgery token from this edit page.
        var url = $"/Cpm/InventoryManagement/CpmComponent/EditModal?Id={await CreateAsync("STAR1", Order1)}";
        Assert.Contains("value=\"STAR1\"", await Client.GetStringAsync(url));

        // Both a new code and the star are posted, but only the star should be saved.
        Assert.Equal(HttpStatusCode.NoContent, await PostFormAsync(url, ("ViewModel.Code", "CHANGED"), ("ViewModel.Instar", "true")));

        // The component is still found under its old code STAR1, which shows the code was not
        // changed; the JSON true reads back as "True".
        Assert.Equal(["True"], await ValuesAsync("cpm-component?Code=STAR1", "instar"));
    }

    [Theory]
    [InlineData("ProductionComponent", "/Cpm/Records/CpmRecordPlan", "生产计划管理")]
    [InlineData("ProductionRecords", "/Cpm/Records/CpmRecord", "构件生产管理")]
    [InlineData("Godown", "/Cpm/InventoryManagement/CpmGodownEntry", "入库单")]
    [InlineData("Outbound", "/Cpm/DropBarges/CpmDropBargeBill", "出库单")]
    public async Task ThePickerLinksBackToThePageOfItsState(string state, string backUrl, string backName)
    {
        var html = await Client.GetStringAsync($"/Cpm/InventoryManagement/CpmComponent/ComponentSelected?CpmComponentState={state}");

        Assert.Contains($"<a href=\"{backUrl}\">{backName}</a>", html);
        // backUrl[1..] drops the leading slash, so "/Cpm/Records/CpmRecord" is expected in the
        // script as 'Cpm/Records/CpmRecord/CreateModal'.
        Assert.Contains($"'{backUrl[1..]}/CreateModal'", html);
    }

    [Fact]
    public async Task TheSinglePickerTakesItsTargetsFromTheQueryAndListsTheNotPoured()
    {
        // BackUrl, BackFormUrl, BackName and the flag come only from the query and are expected
        // back in the link and in the script call.
        var html = await Client.GetStringAsync("/Cpm/InventoryManagement/CpmComponent/ComponentSelectedOne?BackUrl=/Back&BackFormUrl=Form&BackName=Name&NotPouringOrderState=true");
        Assert.Contains("<a href=\"/Back\">Name</a>", html);
        Assert.Contains("'/Back', 'Form', true", html);
        // Two components share the code POUR so that the filter below has one of each kind to tell
        // apart.
        var poured = await CreateAsync("POUR", Order1);
        var waiting = await CreateAsync("POUR", Order1);
        await Service<ICpmRecordAppService>().CreateAsync(new CreateCpmRecordDto { CpmComponentId = Guid.Parse(poured), RecordTime = DateTime.Today });

        // With NotPouringOrderState=true only the component without a record is listed; with false
        // both come back, so false applies no filter.
        Assert.Equal([waiting], await ValuesAsync("cpm-component?Code=POUR&NotPouringOrderState=true", "id"));
        Assert.Equal(2, (await ListAsync("cpm-component?Code=POUR&NotPouringOrderState=false")).Length);
    }

    /// <summary>
    /// The page shows the widget with its script; the list keeps the starred components of the widget's order
    /// and type whose code contains the given part.
    /// </summary>
    [Fact]
    public async Task TheStarredQueryFiltersByTheWidget()
    {
        var html = await Client.GetStringAsync("/Cpm/Records/InstarQuery");
        Assert.Contains("<script src=\"/Components/Cpm/OrderComponentQueryWidget/index.js\"></script>", html);
        Assert.Contains("name=\"NewComponentType\"", html);
        Assert.Contains("abp.fill", await Client.GetStringAsync("/Components/Cpm/OrderComponentQueryWidget/index.js"));
        // Only QZ-100 passes every filter: QZ-101 is not starred, QZ-102 belongs to Order2, QZ-103
        // has another type, and QY-104 does not contain "Z-10".
        var match = await CreateAsync("QZ-100", Order1, "墙", true);
        await CreateAsync("QZ-101", Order1, "墙", false);
        await CreateAsync("QZ-102", Order2, "墙", true);
        await CreateAsync("QZ-103", Order1, "梁", true);
        await CreateAsync("QY-104", Order1, "墙", true);

        Assert.Equal([match], await ValuesAsync($"cpm-component?instar=true&OrderId={Order1}&NewComponentType=墙&Code=Z-10", "id"));
    }
}
