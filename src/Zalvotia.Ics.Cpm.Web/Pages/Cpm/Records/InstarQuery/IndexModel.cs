/*
 * Page model for the CPM record query page. Its GET handler returns at once without loading data
 * or setting any page-model state.
 */
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using NPOI.XWPF.UserModel;
using System;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;
using Volo.Abp.AspNetCore.Mvc.UI.Widgets;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Records.InstarQuery;

public class IndexModel : CpmPageModel
{
    public async virtual Task OnGetAsync()
    {
        await Task.CompletedTask;
    }
}
