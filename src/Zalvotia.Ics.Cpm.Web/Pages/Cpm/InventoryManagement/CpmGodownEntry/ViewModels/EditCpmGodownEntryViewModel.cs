/*
 * Form for editing a godown entry. Project, unit project, code and storage are shown by name as
 * read-only inputs, so only the record date, Qc and Remark can be edited. Some Display keys are
 * shared with other record types.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntry.ViewModels;

public class EditCpmGodownEntryViewModel
{
    [ReadOnlyInput] [Display(Name = "CpmDropBargeBillProjectId")] public string ProjectName { get; set; }

    [ReadOnlyInput]
    [Display(Name = "CpmDropBargeBillUnitProjectId")]
    public string UnitProjectName { get; set; }

    [ReadOnlyInput] [Display(Name = "CpmGodownEntryCode")] public string Code { get; set; }

    [ReadOnlyInput]
    [Display(Name = "CpmGodownEntryPrefabricationYardStorageId")]
    public string PrefabricationYardStorageName { get; set; }

    [DataType(DataType.Date)]
    [Display(Name = "CpmGodownEntryRecordTime")]
    public DateTime RecordTime { get; set; }
    [Display(Name = "CpmGodownEntryQc")] public string Qc { get; set; }
    [Display(Name = "CpmLashedRecordRemark")] public string Remark { get; set; }
}
