using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmComponent.ViewModels;

/// <summary>
/// Shared by create and edit; the order's component page fills the hidden OrderId when it opens the create
/// modal.
/// </summary>
public class CreateEditCpmComponentViewModel
{
    [HiddenInput]
    [Display(Name = "CpmComponentOrderId")]
    public Guid OrderId { get; set; }

    [Display(Name = "CpmComponentCode")]
    public string Code { get; set; }

    [Display(Name = "CpmComponentNewComponentType")]
    public string NewComponentType { get; set; }

    [Display(Name = "CpmComponentProjectInCodeNo")]
    public int ProjectInCodeNo { get; set; }

    [Display(Name = "CpmComponentUniqueNo")]
    public string UniqueNo { get; set; }

    [Display(Name = "CpmComponentInstar")]
    public bool Instar { get; set; }
}
