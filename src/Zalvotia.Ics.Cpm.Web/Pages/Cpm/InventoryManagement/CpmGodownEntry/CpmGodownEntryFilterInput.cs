/*
 * Search fields for the godown entry list, rendered as small form controls with localized labels
 * taken from the Display names. The ids, date and count are nullable, so a field left blank binds
 * as null rather than as a default such as Guid.Empty or 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntry;

public class CpmGodownEntryFilterInput
{
    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryProjectId")]
    public Guid? ProjectId { get; set; }

    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryUnitProjectId")]
    public Guid? UnitProjectId { get; set; }

    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryCode")]
    public string Code { get; set; }

    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryRecordTime")]
    public DateTime? RecordTime { get; set; }

    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryCount")]
    public int? Count { get; set; }
    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryQc")]
    public string Qc { get; set; }
}
