/*
 * Lists projects for selection, sorted by name. The two projects come from the seed data, and
 * nothing here adds more.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.ProjectManagement.Projects.Dtos;

namespace Zalvotia.Ics.ProjectManagement.Projects
{
    /// <summary>
    /// CpmOrder.ProjectId and the daily report's ProjectId filter both refer to these rows.
    /// </summary>
    public class ProjectInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public interface IProjectInfoAppService
    {
        Task<ListResultDto<ProjectInfoDto>> GetAllListAsync();
    }

    public class ProjectInfoAppService : IProjectInfoAppService
    {
        private readonly Cpm.CpmDbContext _db;

        public ProjectInfoAppService(Cpm.CpmDbContext db)
        {
            _db = db;
        }

        public async Task<ListResultDto<ProjectInfoDto>> GetAllListAsync() =>
            new(await _db.Projects.OrderBy(project => project.Name).ProjectToType<ProjectInfoDto>().ToListAsync());
    }
}

namespace Zalvotia.Ics.ProjectManagement.Projects.Dtos
{
    public class ProjectInfoDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
