/*
 * Edits one component. GET loads it by the query-string Id and maps it into the view model for the
 * form. POST sends only the Id and the Instar value to SetCpmComponentInstarAsync, so other fields
 * changed in the form are not saved by this handler.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent.ViewModels;
using Volo.Abp.ObjectMapping;
using Microsoft.AspNetCore.Mvc;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent;

public class EditModalModel : CpmPageModel
{
    private readonly ICpmComponentAppService _service;

    /// <summary>
    /// Bound on GET from the query string and posted back as a hidden field, so POST targets the
    /// same record.
    /// </summary>
    [HiddenInput] [BindProperty(SupportsGet = true)]
    public Guid Id { get; set; }

    [BindProperty] public CreateEditCpmComponentViewModel ViewModel { get; set; }

    public EditModalModel(ICpmComponentAppService service)
    {
        _service = service;
    }
    public virtual async Task OnGetAsync()
    {
        var component = await _service.GetAsync(Id);
        ViewModel = ObjectMapper.Map<CpmComponentDto, CreateEditCpmComponentViewModel>(component);
    }

    public virtual async Task<IActionResult> OnPostAsync()
    {
        var data = new CreateUpdateCpmComponentDto
        {
            id = Id,
            Instar = ViewModel.Instar
        };
        await _service.SetCpmComponentInstarAsync(data);
        return NoContent();
    }
}
