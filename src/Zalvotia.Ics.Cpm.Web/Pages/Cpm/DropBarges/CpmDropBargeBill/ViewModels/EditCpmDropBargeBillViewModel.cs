/*
 * Holds the fields of an edit form for a drop barge bill: ABP's Bootstrap form tag helpers show
 * project, unit project and code read-only, while record time, Qc and remark stay editable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.DropBarges.CpmDropBargeBill.ViewModels;

public class EditCpmDropBargeBillViewModel
{
    /// <summary>
    /// ReadOnlyInput makes the generated form show this value without letting the user change it.
    /// </summary>
    [ReadOnlyInput]
    [Display(Name = "CpmDropBargeBillProjectId")]
    public string ProjectName { get; set; }

    [ReadOnlyInput]
    [Display(Name = "CpmDropBargeBillUnitProjectId")]
    public string UnitProjectName { get; set; }

    [ReadOnlyInput]
    [Display(Name = "CpmDropBargeBillCode")]
    public string Code { get; set; }

    /// <summary>
    /// The Date data type yields a date-only input, so no time of day is entered.
    /// </summary>
    [DataType(DataType.Date)]
    [Display(Name = "CpmDropBargeBillRecordTime")]
    public DateTime RecordTime { get; set; }

    [Display(Name = "CpmDropBargeBillQc")]
    public string Qc { get; set; }

    [Display(Name = "CpmLashedRecordRemark")]
    public string Remark { get; set; }
    
}
