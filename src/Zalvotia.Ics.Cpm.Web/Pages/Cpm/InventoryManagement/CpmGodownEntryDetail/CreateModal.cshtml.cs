/*
 * Handles the POST of the create modal for a godown entry detail. The bound view model, holding
 * BillId and CpmComponentId, is mapped to the create DTO, CreateAsync stores it, and a 204 with no
 * body is returned. There is no GET handler.
 */
using System.Threading.Tasks;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail.ViewModels;
using Volo.Abp.ObjectMapping;
using Microsoft.AspNetCore.Mvc;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail;

public class CreateModalModel : CpmPageModel
{
    private readonly ICpmGodownEntryDetailAppService _service;


    [BindProperty] public CreateEditCpmGodownEntryDetailViewModel ViewModel { get; set; }


    public CreateModalModel(ICpmGodownEntryDetailAppService service)
    {
        _service = service;
    }


    public virtual async Task<IActionResult> OnPostAsync()
    {
        var data = ObjectMapper.Map<CreateEditCpmGodownEntryDetailViewModel, CreateUpdateCpmGodownEntryDetailDto>(ViewModel);
        await _service.CreateAsync(data);
        return NoContent();
    }
}
