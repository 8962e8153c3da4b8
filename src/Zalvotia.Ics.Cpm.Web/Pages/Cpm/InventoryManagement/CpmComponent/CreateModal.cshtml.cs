/*
 * Handles the POST of the component create modal: the bound view model is mapped to the create
 * DTO, passed to the component service's CreateAsync, and a 204 response with no body is returned.
 */
using System.Threading.Tasks;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.ObjectMapping;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent;

public class CreateModalModel : CpmPageModel
{
    private readonly ICpmComponentAppService _service;


    [BindProperty] public CreateEditCpmComponentViewModel ViewModel { get; set; }


    public CreateModalModel(ICpmComponentAppService service)
    {
        _service = service;
    }


    /// <summary>
    /// With no GET handler, the form renders from a default view model; an exception from
    /// CreateAsync propagates instead of a 204.
    /// </summary>
    public virtual async Task<IActionResult> OnPostAsync()
    {
        var data = ObjectMapper.Map<CreateEditCpmComponentViewModel, CreateUpdateCpmComponentDto>(ViewModel);
        await _service.CreateAsync(data);
        return NoContent();
    }
}
