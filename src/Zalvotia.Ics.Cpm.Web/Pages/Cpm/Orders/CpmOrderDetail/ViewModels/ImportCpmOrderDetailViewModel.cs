/*
 * Form model for importing order details. The order's id posts back hidden while its code shows
 * read-only, and both fields share one display name.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Orders.CpmOrderDetail.ViewModels
{
    public class ImportCpmOrderDetailViewModel
    {
        [HiddenInput]
        [Display(Name = "CpmOrderDetailOrderId")]
        public Guid OrderId { get; set; }

        [Display(Name = "CpmOrderDetailOrderId")]
        [ReadOnlyInput]
        public string OrderCode { get; set; }
    }
}
