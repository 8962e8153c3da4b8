/*
 * Reads orders with their project's name, and turns one imported order-detail row into its
 * components. The import first looks up the order, then finds the highest per-project number
 * already used for the code. It then adds the detail and one component per counted unit, and saves
 * them all in one SaveChangesAsync call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.Orders.Dtos;

namespace Zalvotia.Ics.Cpm.Orders;

public class CpmOrder
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public Guid ProjectId { get; set; }
}

/// <summary>
/// The daily report reads CubicMeter from here once for each component made from this detail.
/// </summary>
public class CpmOrderDetail
{
    public Guid Id { get; set; }
    public Guid OrderId { get; set; }
    public string NewComponentType { get; set; }
    public string Code { get; set; }
    public string Size { get; set; }
    public int Count { get; set; }
    public float CubicMeter { get; set; }
    public string Sling { get; set; }
    public string Concrete { get; set; }
    public string Feature { get; set; }
    public string Remark { get; set; }
}

public interface ICpmOrderAppService
{
    Task<CpmOrderDto> GetAsync(Guid id);
    Task<ListResultDto<CpmOrderDto>> GetListAsync();
}

public class CpmOrderAppService : ICpmOrderAppService
{
    private readonly CpmDbContext _db;

    public CpmOrderAppService(CpmDbContext db)
    {
        _db = db;
    }

    /// <summary>
    /// Inner join: an order whose ProjectId matches no project is left out of both the list and
    /// GetAsync, and GetAsync then throws as for an unknown id.
    /// </summary>
    private IQueryable<CpmOrderDto> Query() =>
        from order in _db.CpmOrders
        join project in _db.Projects on order.ProjectId equals project.Id
        select new CpmOrderDto { Id = order.Id, Code = order.Code, ProjectId = order.ProjectId, ProjectName = project.Name };

    public async Task<CpmOrderDto> GetAsync(Guid id) =>
        await Query().FirstOrDefaultAsync(order => order.Id == id) ?? throw new EntityNotFoundException(typeof(CpmOrder), id);

    public async Task<ListResultDto<CpmOrderDto>> GetListAsync() => new(await Query().OrderBy(order => order.Code).ToListAsync());
}

public interface ICpmOrderDetailAppService
{
    Task<ListResultDto<CpmOrderDetailDto>> GetListAsync(Guid orderId);
    Task ImportCreateAndCreateComponents(CreateCpmOrderDetailDto input);
}

public class CpmOrderDetailAppService : ICpmOrderDetailAppService
{
    private readonly CpmDbContext _db;

    public CpmOrderDetailAppService(CpmDbContext db)
    {
        _db = db;
    }

    public async Task<ListResultDto<CpmOrderDetailDto>> GetListAsync(Guid orderId) =>
        new(await _db.CpmOrderDetails.Where(detail => detail.OrderId == orderId).OrderBy(detail => detail.Code)
            .ProjectToType<CpmOrderDetailDto>().ToListAsync());

    /// <summary>
    /// Saves the detail and its Count components; ProjectInCodeNo numbers the components of that code within
    /// the order's project, after those already there, and UniqueNo is the code and that number joined by '-'.
    /// </summary>
    public async Task ImportCreateAndCreateComponents(CreateCpmOrderDetailDto input)
    {
        // The order is loaded only for its ProjectId. An unknown OrderId throws
        // EntityNotFoundException before anything is added.
        var order = await _db.GetAsync<CpmOrder>(input.OrderId);
        // Casting to int? makes MaxAsync give null instead of throwing when the project has no
        // component of this code yet. The ?? 0 then starts numbering at 1. Components of every
        // order in the project count, not only this order's.
        var last = await (from component in _db.CpmComponents
                          join other in _db.CpmOrders on component.OrderId equals other.Id
                          where other.ProjectId == order.ProjectId && component.Code == input.Code
                          select (int?)component.ProjectInCodeNo).MaxAsync() ?? 0;
        var detail = input.Adapt<CpmOrderDetail>();
        // Adding the detail first lets EF Core assign its Guid key, which the components below
        // copy into OrderDetailId before anything is saved.
        _db.CpmOrderDetails.Add(detail);
        // Example: last = 3 and Count = 2 give numbers 4 and 5, with UniqueNo B1-4 and B1-5 for
        // code B1. A Count of 0 or less adds no component, but the detail is still saved.
        for (var number = last + 1; number <= last + input.Count; number++)
        {
            _db.CpmComponents.Add(new CpmComponent
            {
                OrderId = input.OrderId,
                OrderDetailId = detail.Id,
                NewComponentType = input.NewComponentType,
                Code = input.Code,
                ProjectInCodeNo = number,
                UniqueNo = $"{input.Code}-{number}"
            });
        }
        // One SaveChangesAsync writes the detail and all its components together, so a failure
        // stores none of them.
        await _db.SaveChangesAsync();
    }
}
