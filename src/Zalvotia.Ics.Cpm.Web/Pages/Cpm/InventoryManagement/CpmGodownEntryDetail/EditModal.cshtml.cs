/*
 * Edits one godown entry detail. GET reads the record for the query-string Id and maps it into the
 * view model. POST maps the posted view model back to the update DTO and calls UpdateAsync with
 * the same Id. Both steps need object-mapper mappings in each direction.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail.ViewModels;
using Volo.Abp.ObjectMapping;
using Microsoft.AspNetCore.Mvc;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail;

public class EditModalModel : CpmPageModel
{
    private readonly ICpmGodownEntryDetailAppService _service;

    /// <summary>
    /// Must survive the round trip as a hidden field, since POST passes it to UpdateAsync as the
    /// record key.
    /// </summary>
    [HiddenInput] [BindProperty(SupportsGet = true)]
    public Guid Id { get; set; }

    [BindProperty] public CreateEditCpmGodownEntryDetailViewModel ViewModel { get; set; }

    public EditModalModel(ICpmGodownEntryDetailAppService service)
    {
        _service = service;
    }


    public virtual async Task OnGetAsync()
    {
        var detail = await _service.GetAsync(Id);
        ViewModel = ObjectMapper.Map<CpmGodownEntryDetailDto, CreateEditCpmGodownEntryDetailViewModel>(detail);
    }

    public virtual async Task<IActionResult> OnPostAsync()
    {
        var data = ObjectMapper.Map<CreateEditCpmGodownEntryDetailViewModel, CreateUpdateCpmGodownEntryDetailDto>(ViewModel);
        await _service.UpdateAsync(Id, data);
        return NoContent();
    }
}
