/*
 * Form model for creating one order detail by hand, with each label taken from its Display name.
 * OrderId travels as a hidden field and OrderCode is shown read-only, which ties the detail to an
 * existing order. DynamicFormIgnore keeps ComponentType out of the generated form.
 * NewComponentType is a required select whose options come from the list named EmptyList.
 */
using Zalvotia.Ics.Cpm.Enums;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Orders.CpmOrderDetail.ViewModels
{
    public class CreateCpmOrderDetailViewModel
    {
        [HiddenInput]
        [Display(Name = "CpmOrderDetailOrderId")]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Shares the CpmOrderDetailOrderId label with the hidden OrderId, since only this field is
        /// visible.
        /// </summary>
        [Display(Name = "CpmOrderDetailOrderId")]
        [ReadOnlyInput]
        public string OrderCode { get; set; }

        [Display(Name = "CpmOrderDetailComponentType")]
        [DynamicFormIgnore]
        public CpmComponentType ComponentType { get; set; }

        [Required]
        [SelectItems("EmptyList")]
        [Display(Name = "CpmOrderDetailNewComponentType")]
        public string NewComponentType { get; set; }

        [Required]
        [Display(Name = "CpmOrderDetailCode")]
        public string Code { get; set; }

        [Display(Name = "CpmOrderDetailSize")]
        public string Size { get; set; }

        [Display(Name = "CpmOrderDetailCubicMeter")]
        public float CubicMeter { get; set; }

        [Display(Name = "CpmOrderDetailSling")]
        public string Sling { get; set; }

        [Display(Name = "CpmOrderDetailConcrete")]
        public string Concrete { get; set; }

        [TextArea(Rows = 4)]
        [Display(Name = "CpmOrderDetailFeature")]
        public string Feature { get; set; }

        [Display(Name = "CpmOrderDetailCount")]
        public int Count { get; set; }

        [TextArea(Rows = 2)]
        [Display(Name = "CpmOrderDetailRemark")]
        public string Remark { get; set; }
    }
}
