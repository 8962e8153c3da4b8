/*
 * Supports the daily report filter page. On GET it loads all projects from the project service
 * into a drop-down list that starts with a blank entry, and sets the date filter to today.
 * ProjectId and Date carry only display labels and the select-items link used for rendering. They
 * are not marked for binding, so incoming values do not fill them.
 */
using Zalvotia.Ics.Cpm.Reports;
using Zalvotia.Ics.Cpm.Reports.Dtos;
using Zalvotia.Ics.ProjectManagement.Projects;
using Zalvotia.Ics.ProjectManagement.Projects.Dtos;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;
using Volo.Abp.AspNetCore.Mvc.UI.Widgets;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Reports.Dayly;

public class IndexModel : PageModel
{
    private readonly IProjectInfoAppService _projectService;

    [SelectItems(nameof(ProjectList))]
    [Display(Name = "DaylyReportProjectName")]
    public Guid ProjectId { get; set; }

    [Display(Name = "DaylyReportFilterDate")]
    public string? Date { get; set; }

    public List<SelectListItem> ProjectList { get; set; }

    public IndexModel(IProjectInfoAppService projectService)
    {
        _projectService = projectService;
    }

    public async Task OnGetAsync()
    {
        var output = await _projectService.GetAllListAsync();
        ProjectList = output.Items.Select(x => new SelectListItem(x.Name, x.Id.ToString())).ToList();
        ProjectList.Insert(0, new SelectListItem(string.Empty, string.Empty));

        // Today's local date with four-digit year, two-digit month and two-digit day joined by
        // hyphens, with no time part.
        Date = DateTime.Today.ToString("yyyy-MM-dd");
    }
}
