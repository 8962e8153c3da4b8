/*
 * Form models for creating CPM records. The one-component form adds read-only component fields
 * that are shown but not edited, and a required pedestal drop-down.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Records.CpmRecord.ViewModels;

public class CreateCpmRecordViewModel
{
    [Required]
    [Display(Name = "CpmRecordRecordTime")]
    [DataType(DataType.Date)]
    public DateTime RecordTime { get; set; }

    [Display(Name = "CpmRecordRemark")]
    public string? Remark { get; set; }
}

public class CreateOneCpmRecordViewModel
{
    [ReadOnlyInput]
    [Display(Name = "CpmComponentCode")]
    public string Code { get; set; }

    [ReadOnlyInput]
    [Display(Name = "CpmComponentProjectInCodeNo")]
    public int ProjectInCodeNo { get; set; }

    [ReadOnlyInput]
    [Display(Name = "CpmComponentUniqueNo")]
    public string UniqueNo { get; set; }

    [Required]
    [Display(Name = "CpmRecordRecordTime")]
    [DataType(DataType.Date)]
    public DateTime RecordTime { get; set; }

    /// <summary>
    /// Items are looked up by the property name PedestalList, so the page hosting this form has to
    /// expose a list under that name.
    /// </summary>
    [Required]
    [SelectItems(nameof(CpmRecordPageModalModel.PedestalList))]
    [Display(Name = "CpmRecordPedestalId")]
    public Guid PedestalId { get; set; }

    [TextArea(Rows = 3)]
    [Display(Name = "CpmRecordRemark")]
    public string? Remark { get; set; }
}
