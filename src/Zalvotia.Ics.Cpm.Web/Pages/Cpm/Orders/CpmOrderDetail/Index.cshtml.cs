/*
 * Backs the order detail index page by loading the order whose id is bound from the GET request,
 * so the page can show that order's data.
 */
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Orders.Dtos;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Orders.CpmOrderDetail
{
    public class IndexModel : CpmPageModel
    {
        [HiddenInput]
        [BindProperty(SupportsGet = true)]
        public Guid OrderId { get; set; }

        public CpmOrderDto OrderDto { get; set; }

        private readonly ICpmOrderAppService _orderService;

        public IndexModel(ICpmOrderAppService orderService)
        {
            _orderService = orderService;

        }
        public virtual async Task OnGetAsync()
        {
            OrderDto = await _orderService.GetAsync(OrderId);
        }
    }
}
