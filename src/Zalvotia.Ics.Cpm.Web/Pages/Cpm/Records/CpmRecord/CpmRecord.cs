/*
 * Page models for the CPM record screens, where a record is created against one component. The
 * abstract base loads pedestal choices from the pedestal service into a select list that starts
 * with a blank entry. CreateOneModalModel calls this on GET, then fills the read-only component
 * fields from the component found by SelectedComponentId and sets the record time to the current
 * local time. On POST it copies the component id, time, pedestal and remark into a create DTO,
 * saves it and returns 204 No Content. The index model does nothing on GET.
 */
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Reports;
using Zalvotia.Ics.Cpm.Records;
using Zalvotia.Ics.Cpm.Records.Dtos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;
using Volo.Abp.AspNetCore.Mvc.UI.Widgets;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Records.CpmRecord;

public abstract class CpmRecordPageModalModel : CpmPageModel
{
    public virtual List<SelectListItem> PedestalList { get; set; }

    protected virtual IPrefabricationYardPedestalAppService PedestalService => LazyServiceProvider.LazyGetRequiredService<IPrefabricationYardPedestalAppService>();

    public virtual async Task OnInitAsync(Guid? id)
    {
        var output = await PedestalService.GetAllFreeListAsync(id);
        PedestalList = output.Items.Select(item => new SelectListItem(item.Name, item.Id.ToString())).ToList();
        // Index 0 holds an item with empty text and value, so the drop-down opens with no pedestal
        // chosen. The service's entries follow in the order returned.
        PedestalList.Insert(0, new SelectListItem(string.Empty, string.Empty));
    }

    public virtual List<SelectListItem> EmptyList { get; set; } = new()
    {
            new SelectListItem(string.Empty, string.Empty),
    };
}

public class CreateOneModalModel : CpmRecordPageModalModel
{
    private readonly ICpmRecordAppService _service;
    private readonly ICpmComponentAppService _componentService;

    [BindProperty]
    public ViewModels.CreateOneCpmRecordViewModel ViewModel { get; set; }

    /// <summary>
    /// Bound on GET as well as POST, so the component id arrives with the request that opens the
    /// modal and is sent back when the form posts.
    /// </summary>
    [BindProperty(SupportsGet = true)]
    [HiddenInput]
    public Guid SelectedComponentId { get; set; }

    public CreateOneModalModel(ICpmRecordAppService service, ICpmComponentAppService componentService)
    {
        _service = service;
        _componentService = componentService;
    }

    public async virtual Task OnGetAsync()
    {
        await base.OnInitAsync(null);

        var component = await _componentService.GetAsync(SelectedComponentId);
        ViewModel = new ViewModels.CreateOneCpmRecordViewModel();
        ViewModel.RecordTime = DateTime.Now;
        ViewModel.Code = component.Code;
        ViewModel.ProjectInCodeNo = component.ProjectInCodeNo;
        ViewModel.UniqueNo = component.UniqueNo;
    }

    /// <summary>
    /// PedestalList is not reloaded here. Only SelectedComponentId and the editable view-model
    /// values reach the DTO. Code, ProjectInCodeNo and UniqueNo are shown to the user but never
    /// saved.
    /// </summary>
    public async virtual Task<IActionResult> OnPostAsync()
    {
        var record = new CreateCpmRecordDto();
        record.CpmComponentId = SelectedComponentId;
        record.RecordTime = ViewModel.RecordTime;
        record.PedestalId = ViewModel.PedestalId;
        record.Remark = ViewModel.Remark;

        await _service.CreateAsync(record);
        return NoContent();
    }
}

public class IndexModel : CpmPageModel
{
    public async virtual Task OnGetAsync()
    {
        await Task.CompletedTask;
    }
}
