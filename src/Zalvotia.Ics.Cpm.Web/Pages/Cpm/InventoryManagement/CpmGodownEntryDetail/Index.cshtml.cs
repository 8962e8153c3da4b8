/*
 * Supplies the filter model for the godown entry detail list; GET does no server-side work.
 */
using System;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail;

public class IndexModel : CpmPageModel
{
    public CpmGodownEntryDetailFilterInput CpmGodownEntryDetailFilter { get; set; }

    public virtual async Task OnGetAsync()
    {
        await Task.CompletedTask;
    }
}
