/*
 * Optional filters for godown entry detail rows, by parent bill and by component; both are
 * nullable, so blank inputs bind as null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntryDetail;

public class CpmGodownEntryDetailFilterInput
{
    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryDetailBillId")]
    public Guid? BillId { get; set; }

    [FormControlSize(AbpFormControlSize.Small)] [Display(Name = "CpmGodownEntryDetailCpmComponentId")]
    public Guid? CpmComponentId { get; set; }
}
