/*
 * Shows the components of one order. OrderId binds from the query string and is echoed as a hidden
 * field, and GET loads that order through the order service into OrderDto for the view. EmptyList
 * supplies the blank option for the select fields named in CpmComponentSelectedFilterInput.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Orders.Dtos;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Volo.Abp.ObjectMapping;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent;

public class IndexModel : CpmPageModel
{
    [HiddenInput]  [BindProperty(SupportsGet = true)]public Guid OrderId { get; set; }
    private readonly ICpmOrderAppService _orderService;
    public System.Collections.Generic.List<SelectListItem> EmptyList { get; set; } = new List<SelectListItem> { new SelectListItem("", "") };
    public CpmComponentSelectedFilterInput CpmComponentFilter { get; set; }
    public CpmOrderDto OrderDto { get; set; }

   
    
    
    public IndexModel(ICpmOrderAppService orderService)
    {
        _orderService = orderService;
    }
    public virtual async Task OnGetAsync()
    {
        OrderDto = await _orderService.GetAsync(OrderId);
    }
}
