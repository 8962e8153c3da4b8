/*
 * Shared base for the Cpm Razor pages, adding nothing to AbpPageModel.
 */
using Volo.Abp.AspNetCore.Mvc.UI.RazorPages;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm;

public abstract class CpmPageModel : AbpPageModel
{
}
