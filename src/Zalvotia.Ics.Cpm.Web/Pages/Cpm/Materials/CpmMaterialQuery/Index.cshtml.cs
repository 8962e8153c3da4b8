/*
 * Razor Pages model for a material query page. Its GET handler does no work, and the nested input
 * class describes three text filters (code, name, model), each shown as a small form control under
 * its display key.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Materials.CpmMaterialQuery
{
    public class IndexModel:CpmPageModel
    {
        /// <summary>
        /// No binding attribute is applied, so request values are not bound into this property.
        /// </summary>
        public CpmComponentFilterInput CpmComponentFilter { get; set; }
        
        public virtual async Task OnGetAsync()
        {
            // Awaiting an already completed task keeps the handler async while it returns at once.
            await Task.CompletedTask;
        }

        public class CpmComponentFilterInput 
        {
            [FormControlSize(AbpFormControlSize.Small)]
            [Display(Name = "CpmMaterialCode")]
            public string Code { get; set; }
            [FormControlSize(AbpFormControlSize.Small)]
            [Display(Name = "CpmMaterialName")]
            public string Name { get; set; }
            [FormControlSize(AbpFormControlSize.Small)]
            [Display(Name = "CpmMaterialModel")]
            public string Model { get; set; }
        }
    }
}
