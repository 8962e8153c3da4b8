/*
 * Input for creating a godown entry. The record date and the storage location are required, and
 * the storage picker gets its options from a page-model property named EmptyList.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntry.ViewModels;

public class CreateCpmGodownEntryViewModel
{
    [Required]
    [DataType(DataType.Date)]
    [Display(Name = "CpmGodownEntryRecordTime")]
    public DateTime RecordTime { get; set; }

    [Required]
    [SelectItems("EmptyList")]
    [Display(Name = "CpmGodownEntryPrefabricationYardStorageId")]
    public Guid PrefabricationYardStorageId { get; set; }

    [Display(Name = "CpmGodownEntryQc")] public string Qc { get; set; }
    [Display(Name = "CpmLashedRecordRemark")] public string Remark { get; set; }
}
