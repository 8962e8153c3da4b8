/*
 * Builds one day's production summary for a project, by component type, with counts and cubic
 * metres. Filtering runs in the database and grouping in memory.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Cpm.Reports.Dtos;

namespace Zalvotia.Ics.Cpm.Reports
{
    public interface ICpmDaylyReportAppService
    {
        Task<ListResultDto<DaylyReportDto>> GetListAsync(GetDaylyReportDto input);
    }

    public class CpmDaylyReportAppService : ICpmDaylyReportAppService
    {
        private readonly CpmDbContext _db;

        public CpmDaylyReportAppService(CpmDbContext db)
        {
            _db = db;
        }

        /// <summary>
        /// One row per component type: how many of the project's components got a production record that day,
        /// and their cubic metres, from their order detail.
        /// </summary>
        public async Task<ListResultDto<DaylyReportDto>> GetListAsync(GetDaylyReportDto input)
        {
            // A component counts once if any of its records falls on input.Date's calendar day,
            // whatever the time. The left join keeps components with no OrderDetailId, or with a
            // missing detail, at 0. A null ProjectId matches no order, so the report is then
            // empty.
            var components = await (from component in _db.CpmComponents
                                    join order in _db.CpmOrders on component.OrderId equals order.Id
                                    where order.ProjectId == input.ProjectId
                                        && _db.CpmRecords.Any(record => record.CpmComponentId == component.Id && record.RecordTime.Date == input.Date.Date)
                                    from detail in _db.CpmOrderDetails.Where(detail => detail.Id == component.OrderDetailId).DefaultIfEmpty()
                                    select new { component.NewComponentType, CubicMeter = detail == null ? 0 : detail.CubicMeter }).ToListAsync();
            // Grouping and summing happen in memory after ToListAsync, and rows are sorted by
            // type. Example: two type-A components from a 1.5 m³ detail and one type-B component
            // with no detail give A: 2, 3.0 and B: 1, 0.
            return new(components.GroupBy(component => component.NewComponentType).OrderBy(group => group.Key)
                .Select(group => new DaylyReportDto { NewComponentType = group.Key, Count = group.Count(), CubicMeter = group.Sum(component => component.CubicMeter) })
                .ToList());
        }
    }
}

namespace Zalvotia.Ics.Cpm.Reports.Dtos
{
    public class GetDaylyReportDto
    {
        public Guid? ProjectId { get; set; }
        public DateTime Date { get; set; }
    }

    public class DaylyReportDto
    {
        public string NewComponentType { get; set; }
        public int Count { get; set; }
        public float CubicMeter { get; set; }
    }
}
