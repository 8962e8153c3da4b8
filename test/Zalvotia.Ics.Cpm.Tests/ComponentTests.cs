using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;

namespace Zalvotia.Ics.Cpm.Tests;

public class ComponentTests : CpmTestBase
{
    public ComponentTests(CpmFactory factory) : base(factory)
    {
    }

    private Task<CpmComponentDto> CreateAsync(string code, Guid order, string type = "柱", bool instar = false) =>
        Service<ICpmComponentAppService>().CreateAsync(new CreateUpdateCpmComponentDto { OrderId = order, Code = code, NewComponentType = type, Instar = instar });

    [Fact]
    public async Task TheOrdersComponentPageCreatesAListedComponent()
    {
        Assert.Contains("WT-2026-002", await Client.GetStringAsync($"/Cpm/InventoryManagement/CpmComponent?OrderId={Order2}"));

        var response = await PostFormAsync("/Cpm/InventoryManagement/CpmComponent/CreateModal", ("ViewModel.OrderId", Order2.ToString()),
            ("ViewModel.Code", "NEW1"), ("ViewModel.NewComponentType", "柱"), ("ViewModel.ProjectInCodeNo", "7"), ("ViewModel.UniqueNo", "NEW1-7"));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        var component = Assert.Single(await ListAsync($"/api/app/cpm-component?OrderId={Order2}&Code=NEW1"));
        Assert.Equal("NEW1-7", component.GetProperty("uniqueNo").GetString());
    }

    [Fact]
    public async Task EditModalShowsTheComponentAndSavesOnlyItsStar()
    {
        var component = await CreateAsync("STAR1", Order1);
        var url = $"/Cpm/InventoryManagement/CpmComponent/EditModal?Id={component.Id}";
        Assert.Contains("value=\"STAR1\"", await Client.GetStringAsync(url));

        var response = await PostFormAsync(url, ("ViewModel.Code", "CHANGED"), ("ViewModel.Instar", "true"));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        var saved = await Service<ICpmComponentAppService>().GetAsync(component.Id);
        Assert.True(saved.Instar);
        Assert.Equal("STAR1", saved.Code);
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
        Assert.Contains($"'{backUrl.TrimStart('/')}/CreateModal'", html);
    }

    [Fact]
    public async Task TheSinglePickerTakesItsTargetsFromTheQueryAndListsTheNotPoured()
    {
        var html = await Client.GetStringAsync("/Cpm/InventoryManagement/CpmComponent/ComponentSelectedOne?BackUrl=/Back&BackFormUrl=Back/Form&BackName=BackName&CpmComponentState=ProductionRecords&NotPouringOrderState=true");
        Assert.Contains("<a href=\"/Back\">BackName</a>", html);
        Assert.Contains("'/Back', 'Back/Form', true", html);
        var poured = await CreateAsync("POUR", Order1);
        var waiting = await CreateAsync("POUR", Order1);
        await Service<ICpmRecordAppService>().CreateAsync(new CreateCpmRecordDto { CpmComponentId = poured.Id, RecordTime = DateTime.Today, PedestalId = Guid.NewGuid() });

        var notPoured = await ListAsync("/api/app/cpm-component?Code=POUR&NotPouringOrderState=true");

        Assert.Equal(waiting.Id.ToString(), Assert.Single(notPoured).GetProperty("id").GetString());
        Assert.Equal(2, (await ListAsync("/api/app/cpm-component?Code=POUR&NotPouringOrderState=false")).Length);
    }

    /// <summary>
    /// The page shows the widget with its script, and the list keeps the starred components of the widget's
    /// order and type whose code contains the given part.
    /// </summary>
    [Fact]
    public async Task TheStarredQueryFiltersByTheWidget()
    {
        var html = await Client.GetStringAsync("/Cpm/Records/InstarQuery");
        Assert.Contains("<script src=\"/Components/Cpm/OrderComponentQueryWidget/index.js\"></script>", html);
        Assert.Contains("name=\"NewComponentType\"", html);
        Assert.Contains("abp.fill", await Client.GetStringAsync("/Components/Cpm/OrderComponentQueryWidget/index.js"));
        var match = await CreateAsync("QZ-100", Order1, "墙", true);
        await CreateAsync("QZ-101", Order1, "墙", false);
        await CreateAsync("QZ-102", Order2, "墙", true);
        await CreateAsync("QZ-103", Order1, "梁", true);
        await CreateAsync("QY-104", Order1, "墙", true);

        var starred = await ListAsync($"/api/app/cpm-component?instar=true&OrderId={Order1}&NewComponentType=墙&Code=Z-10");

        Assert.Equal(match.Id.ToString(), Assert.Single(starred).GetProperty("id").GetString());
    }
}
