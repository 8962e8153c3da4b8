/*
 * Holds the values a page binds when creating or editing a godown entry, each with a display name
 * for its label.
 */
using Zalvotia.Ics.Cpm;
using System;
using System.ComponentModel.DataAnnotations;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.InventoryManagement.CpmGodownEntry.ViewModels
{
	public class CreateEditCpmGodownEntryViewModel
	{

		[Display(Name = "CpmGodownEntryProjectId")]
		public System.Guid ProjectId { get; set; }

		[Display(Name = "CpmGodownEntryUnitProjectId")]
		public System.Guid UnitProjectId { get; set; }

		[Display(Name = "CpmGodownEntryCode")]
		public string Code { get; set; }

		[Display(Name = "CpmGodownEntryRecordTime")]
		public System.DateTime RecordTime { get; set; }

		[Display(Name = "CpmGodownEntryCount")]
		public int Count { get; set; }

		[Display(Name = "CpmGodownEntryQc")]
		public string Qc { get; set; }



		/// <summary>
		/// Sets nothing, so both Guids start as Guid.Empty, Count as zero and strings as null until
		/// bound.
		/// </summary>
		public CreateEditCpmGodownEntryViewModel()
		{
		}
	}

}
