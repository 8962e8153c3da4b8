/*
 * Carries a component type's text and code between a create or edit form and its page, with each
 * field's label given by its Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmNewComponentType.ViewModels
{
    public class CreateEditCpmNewComponentTypeViewModel
    {
        [Display(Name = "CpmNewComponentTypeText")]
        public string Text
        {
            get;
            set;
        }
        [Display(Name = "CpmNewComponentTypeCode")]
        public string Code
        {
            get;
            set;
        }
    }
}
