/*
 * Backs a component selection page that four other workflows open, and sends the user back to
 * whichever one opened it. The CpmComponentState value arrives in the query string. The GET
 * handler turns it into a return page address, a return modal path and a ViewInfo label for the
 * view. The filter's drop-downs get their options from EmptyList.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Zalvotia.Ics.Cpm.Enums;
using Zalvotia.Ics.Cpm.Orders;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;
using Volo.Abp.ObjectMapping;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent;

public class ComponentSelectedModel : CpmPageModel
{
    private readonly ICpmOrderAppService _orderService;
    /// <summary>
    /// Return page address, filled only by the GET switch and rendered as a hidden field so the
    /// view carries it forward.
    /// </summary>
    [HiddenInput] public string BackUrl { get; set; }
    /// <summary>
    /// Path of the calling workflow's create modal, always set together with BackUrl.
    /// </summary>
    [HiddenInput] public string BackFormUrl { get; set; }
    /// <summary>
    /// Bound from the query string on GET, so the caller picks the return target by passing this
    /// value.
    /// </summary>
    [HiddenInput] [BindProperty(SupportsGet = true)]
    public CpmComponentState  CpmComponentState { get; set; }
    public CpmComponentSelectedFilterInput CpmComponentFilter { get; set; }


    public ViewInfo ViewInfo { get; set; }

    /// <summary>
    /// Option source for the filter's select fields, which name it through
    /// SelectItems("EmptyList"); renaming this property breaks that link. Its single blank entry
    /// makes the lists start empty.
    /// </summary>
    public  List<SelectListItem> EmptyList { get; set; } = new List<SelectListItem> { new SelectListItem("", "") };

    public ComponentSelectedModel(ICpmOrderAppService orderService)
    {
        _orderService = orderService;
    }

    public virtual void OnGetAsync()
    {
        // A state not matched here leaves BackUrl, BackFormUrl and ViewInfo null. Example: Godown
        // yields BackUrl /Cpm/InventoryManagement/CpmGodownEntry and the godown entry create modal
        // path.
        switch (CpmComponentState)
        {
            case CpmComponentState.ProductionComponent:
                BackUrl = "/Cpm/Records/CpmRecordPlan";
                ViewInfo = new ViewInfo{BackName = "生产计划管理",BackUrl = BackUrl};
                BackFormUrl = "Cpm/Records/CpmRecordPlan/CreateModal";
                break;
            case CpmComponentState.ProductionRecords:
                BackUrl = "/Cpm/Records/CpmRecord";
                 ViewInfo = new ViewInfo{BackName = "构件生产管理",BackUrl = BackUrl};
                 BackFormUrl = "Cpm/Records/CpmRecord/CreateModal";
                break;          
            case CpmComponentState.Godown:
                BackUrl="/Cpm/InventoryManagement/CpmGodownEntry";
                 ViewInfo = new ViewInfo{BackName = "入库单",BackUrl = BackUrl};
                 BackFormUrl = "Cpm/InventoryManagement/CpmGodownEntry/CreateModal";
                break;
            case CpmComponentState.Outbound:
                BackUrl = "/Cpm/DropBarges/CpmDropBargeBill";
                ViewInfo = new ViewInfo{BackName = "出库单",BackUrl = BackUrl};
                BackFormUrl = "Cpm/DropBarges/CpmDropBargeBill/CreateModal";
                break;
        }
    }
}

/// <summary>
/// Filter fields shown above the component list; the two select fields look up EmptyList on
/// whichever page model renders them.
/// </summary>
public class CpmComponentSelectedFilterInput
{
    [FormControlSize(AbpFormControlSize.Small)] [SelectItems("EmptyList")]
    [Display(Name = "CpmRecordOrderId")]
    public string OrderId { get; set; }
    [FormControlSize(AbpFormControlSize.Small)] [SelectItems("EmptyList")]
    [Display(Name = "CpmNewComponentType")]
    public string NewComponentType { get; set; }
    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmComponentCode")]
    public string Code { get; set; }
}

/// <summary>
/// Label and address for the return link; BackUrl here repeats the page model's BackUrl.
/// </summary>
public class ViewInfo
{
    public string BackName { get; set; }
    public string BackUrl { get; set; }
}
