/*
 * Renders an order-component query form as an ABP widget whose client script is index.js.
 * InvokeAsync passes a model with no values set to Default.cshtml, where its properties become
 * form fields.
 */
using Volo.Abp.AspNetCore.Mvc.UI.Widgets;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel;
using Volo.Abp.AspNetCore.Mvc;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;

namespace Zalvotia.Ics.Cpm.Web.Components.Cpm.OrderComponentQueryWidget;

[Widget(ScriptFiles = new[] { "/Components/Cpm/OrderComponentQueryWidget/index.js" })]
public class OrderComponentQueryWidgetViewComponent : AbpViewComponent
{
    public async Task<IViewComponentResult> InvokeAsync(
                string style)
    {
        var model = new OrderComponentQueryWidgetViewModel
        {
        };
        return View("~/Components/Cpm/OrderComponentQueryWidget/Default.cshtml", model);
    }
}

public class OrderComponentQueryWidgetViewModel
{
    /// <summary>
    /// SelectItems names EmptyList as the option source, so this dropdown, like NewComponentType,
    /// renders with no server-supplied options.
    /// </summary>
    [DisplayName("委托订单")]
    [SelectItems(nameof(EmptyList))]
    public Guid? OrderId { get; set; }

    [DisplayName("构件类型")]
    [SelectItems(nameof(EmptyList))]
    public string NewComponentType { get; set; }

    [DisplayName("构件型号")]
    public string Code { get; set; }

    /// <summary>
    /// Initialized to a new list so both dropdowns get an empty, non-null option collection.
    /// </summary>
    public List<SelectListItem> EmptyList { get; set; } = new List<SelectListItem>();
}
