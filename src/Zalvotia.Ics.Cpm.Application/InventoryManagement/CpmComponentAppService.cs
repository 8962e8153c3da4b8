/*
 * Stores components, component types and godown-entry details, and serves them through three app
 * services that share the request's CpmDbContext. Components are created one at a time here, or in
 * bulk by the order-detail import. A production record marks a component as poured, and a
 * godown-entry detail ties a component to a bill. Lists are projected to DTOs with Mapster inside
 * the query, and each write saves at once, so every call stands alone.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;

namespace Zalvotia.Ics.Cpm.InventoryManagement;

/// <summary>
/// OrderDetailId stays null for components made through CreateAsync, because its input has no such
/// field. The order-detail import sets it.
/// </summary>
public class CpmComponent
{
    public Guid Id { get; set; }
    public Guid OrderId { get; set; }
    public Guid? OrderDetailId { get; set; }
    public string NewComponentType { get; set; }
    public string Code { get; set; }
    /// <summary>
    /// The import numbers ProjectInCodeNo across all orders of the same project for one code, and
    /// builds UniqueNo from the code and that number. CreateAsync takes both from the input as
    /// given.
    /// </summary>
    public int ProjectInCodeNo { get; set; }
    public string UniqueNo { get; set; }
    /// <summary>
    /// Written only by CreateAsync and SetCpmComponentInstarAsync; the list can filter on it.
    /// </summary>
    public bool Instar { get; set; }
}

public interface ICpmComponentAppService
{
    Task<CpmComponentDto> GetAsync(Guid id);
    Task<ListResultDto<CpmComponentDto>> GetListAsync(GetCpmComponentListDto input);
    Task<CpmComponentDto> CreateAsync(CreateUpdateCpmComponentDto input);
    Task SetCpmComponentInstarAsync(CreateUpdateCpmComponentDto input);
}

public class CpmComponentAppService : ICpmComponentAppService
{
    private readonly CpmDbContext _db;

    public CpmComponentAppService(CpmDbContext db)
    {
        _db = db;
    }

    public async Task<CpmComponentDto> GetAsync(Guid id) => (await _db.GetAsync<CpmComponent>(id)).Adapt<CpmComponentDto>();

    /// <summary>
    /// Each filter that is given applies: order, type, code (contains), starred, and not poured (no production
    /// record yet).
    /// </summary>
    public async Task<ListResultDto<CpmComponentDto>> GetListAsync(GetCpmComponentListDto input) =>
        new(await _db.CpmComponents
            .WhereIf(input.OrderId != null, component => component.OrderId == input.OrderId)
            .WhereIf(!string.IsNullOrEmpty(input.NewComponentType), component => component.NewComponentType == input.NewComponentType)
            .WhereIf(!string.IsNullOrEmpty(input.Code), component => component.Code.Contains(input.Code))
            .WhereIf(input.Instar != null, component => component.Instar == input.Instar)
            .WhereIf(input.NotPouringOrderState == true, component => !_db.CpmRecords.Any(record => record.CpmComponentId == component.Id))
            .OrderBy(component => component.Code).ThenBy(component => component.ProjectInCodeNo)
            .ProjectToType<CpmComponentDto>().ToListAsync());

    public async Task<CpmComponentDto> CreateAsync(CreateUpdateCpmComponentDto input)
    {
        var component = input.Adapt<CpmComponent>();
        _db.CpmComponents.Add(component);
        // The DTO is mapped from the entity after saving, so it carries the Guid key EF Core gave
        // it on Add.
        await _db.SaveChangesAsync();
        return component.Adapt<CpmComponentDto>();
    }

    /// <summary>
    /// Loads the tracked component by input.id and changes only Instar, so SaveChangesAsync writes
    /// just that column and the other input fields are ignored. An unknown id throws
    /// EntityNotFoundException and nothing is saved.
    /// </summary>
    public async Task SetCpmComponentInstarAsync(CreateUpdateCpmComponentDto input)
    {
        var component = await _db.GetAsync<CpmComponent>(input.id);
        component.Instar = input.Instar;
        await _db.SaveChangesAsync();
    }
}

public class CpmNewComponentType
{
    public Guid Id { get; set; }
    public string Text { get; set; }
    public string Code { get; set; }
}

public interface ICpmNewComponentTypeAppService
{
    Task<ListResultDto<CpmNewComponentTypeDto>> GetAllListAsync();
    Task<CpmNewComponentTypeDto> CreateAsync(CreateCpmNewComponentTypeDto input);
}

public class CpmNewComponentTypeAppService : ICpmNewComponentTypeAppService
{
    private readonly CpmDbContext _db;

    public CpmNewComponentTypeAppService(CpmDbContext db)
    {
        _db = db;
    }

    /// <summary>
    /// Returns the whole table, sorted by Text, with no filter.
    /// </summary>
    public async Task<ListResultDto<CpmNewComponentTypeDto>> GetAllListAsync() =>
        new(await _db.CpmNewComponentTypes.OrderBy(type => type.Text).ProjectToType<CpmNewComponentTypeDto>().ToListAsync());

    /// <summary>
    /// Nothing compares against existing types, so a repeated call adds a second type with the same
    /// Text and Code.
    /// </summary>
    public async Task<CpmNewComponentTypeDto> CreateAsync(CreateCpmNewComponentTypeDto input)
    {
        var type = input.Adapt<CpmNewComponentType>();
        _db.CpmNewComponentTypes.Add(type);
        await _db.SaveChangesAsync();
        return type.Adapt<CpmNewComponentTypeDto>();
    }
}

/// <summary>
/// Links one component to one bill, and several details may name the same component.
/// GetAllFreeListAsync treats a pedestal as free once any detail names the component poured on it.
/// </summary>
public class CpmGodownEntryDetail
{
    public Guid Id { get; set; }
    public Guid BillId { get; set; }
    public Guid CpmComponentId { get; set; }
}

public interface ICpmGodownEntryDetailAppService
{
    Task<CpmGodownEntryDetailDto> GetAsync(Guid id);
    Task<ListResultDto<CpmGodownEntryDetailDto>> GetListAsync(GetCpmGodownEntryDetailListDto input);
    Task<CpmGodownEntryDetailDto> CreateAsync(CreateUpdateCpmGodownEntryDetailDto input);
    Task<CpmGodownEntryDetailDto> UpdateAsync(Guid id, CreateUpdateCpmGodownEntryDetailDto input);
}

public class CpmGodownEntryDetailAppService : ICpmGodownEntryDetailAppService
{
    private readonly CpmDbContext _db;

    public CpmGodownEntryDetailAppService(CpmDbContext db)
    {
        _db = db;
    }

    public async Task<CpmGodownEntryDetailDto> GetAsync(Guid id) => (await _db.GetAsync<CpmGodownEntryDetail>(id)).Adapt<CpmGodownEntryDetailDto>();

    /// <summary>
    /// The details of the bill and of the component given, each with its component's code.
    /// </summary>
    public async Task<ListResultDto<CpmGodownEntryDetailDto>> GetListAsync(GetCpmGodownEntryDetailListDto input) =>
        new(await (from detail in _db.CpmGodownEntryDetails
                   where (input.BillId == null || detail.BillId == input.BillId)
                       && (input.CpmComponentId == null || detail.CpmComponentId == input.CpmComponentId)
                   from component in _db.CpmComponents.Where(component => component.Id == detail.CpmComponentId).DefaultIfEmpty()
                   orderby detail.BillId
                   select new CpmGodownEntryDetailDto
                   {
                       // The component comes from a left join (DefaultIfEmpty), so a detail whose
                       // CpmComponentId matches no component is still listed, with
                       // CpmComponentCode null. A null BillId or CpmComponentId filter matches
                       // every detail.
                       Id = detail.Id,
                       BillId = detail.BillId,
                       CpmComponentId = detail.CpmComponentId,
                       CpmComponentCode = component.Code
                   }).ToListAsync());

    public async Task<CpmGodownEntryDetailDto> CreateAsync(CreateUpdateCpmGodownEntryDetailDto input)
    {
        var detail = input.Adapt<CpmGodownEntryDetail>();
        _db.CpmGodownEntryDetails.Add(detail);
        await _db.SaveChangesAsync();
        // CpmComponentCode is null in this result; only GetListAsync fills it from the component.
        return detail.Adapt<CpmGodownEntryDetailDto>();
    }

    public async Task<CpmGodownEntryDetailDto> UpdateAsync(Guid id, CreateUpdateCpmGodownEntryDetailDto input)
    {
        var detail = await _db.GetAsync<CpmGodownEntryDetail>(id);
        // Adapt with a target copies BillId and CpmComponentId onto the tracked entity in place,
        // so SaveChangesAsync sees them as modified. Id is kept because the input has no Id.
        input.Adapt(detail);
        await _db.SaveChangesAsync();
        return detail.Adapt<CpmGodownEntryDetailDto>();
    }
}
