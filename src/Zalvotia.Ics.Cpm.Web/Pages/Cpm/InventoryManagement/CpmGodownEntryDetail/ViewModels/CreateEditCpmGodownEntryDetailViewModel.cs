/*
 * Links one component to one godown entry bill; both ids are non-nullable, so a missing value
 * binds as Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail.ViewModels;

public class CreateEditCpmGodownEntryDetailViewModel
{
    [Display(Name = "CpmGodownEntryDetailBillId")]
    public Guid BillId { get; set; }

    [Display(Name = "CpmGodownEntryDetailCpmComponentId")]
    public Guid CpmComponentId { get; set; }
}
