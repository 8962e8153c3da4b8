/*
 * Backs a single-component selection page whose return target is passed in, not computed. BackUrl,
 * BackFormUrl, BackName, the component state and the pouring flag all bind from the query string
 * on GET and are kept as hidden inputs. The GET handler does no work.
 */
using System.Collections.Generic;
using Zalvotia.Ics.Cpm.Enums;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Volo.Abp.ObjectMapping;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent;

public class ComponentSelectedOneModel : CpmPageModel
{
    [HiddenInput] [BindProperty(SupportsGet = true)]
    public string BackUrl { get; set; }
    [HiddenInput] [BindProperty(SupportsGet = true)]
    public string BackFormUrl { get; set; }
    [HiddenInput] [BindProperty(SupportsGet = true)]
    public string BackName { get; set; }
    [HiddenInput]
    [BindProperty(SupportsGet = true)]
    public CpmComponentState CpmComponentState { get; set; }

   
    [HiddenInput]
    [BindProperty(SupportsGet = true)]
    public bool NotPouringOrderState { get; set; }

    public CpmComponentSelectedFilterInput CpmComponentFilter { get; set; }

    public virtual void OnGetAsync()
    {
    }
    /// <summary>
    /// Blank option list that the filter's select fields reference by name.
    /// </summary>
    public  List<SelectListItem> EmptyList { get; set; } = new List<SelectListItem> { new SelectListItem("", "") };
}
