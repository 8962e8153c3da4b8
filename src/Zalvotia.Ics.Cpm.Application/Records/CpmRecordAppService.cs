/*
 * Stores production records, each tying one component to one pedestal at a given time, and lists
 * them with the component's code and unique number and the pedestal's name. Other queries depend
 * on these records. A component with a record drops out of the not-poured filter, and a record
 * holds its pedestal until its component has a godown-entry detail. The daily report counts
 * components by record date.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Cpm.Records.Dtos;

namespace Zalvotia.Ics.Cpm.Records
{
    /// <summary>
    /// A production record: the component was poured on the pedestal at RecordTime.
    /// </summary>
    public class CpmRecord
    {
        public Guid Id { get; set; }
        /// <summary>
        /// CreateAsync accepts any number of records for one component. The daily report still
        /// counts that component only once per day.
        /// </summary>
        public Guid CpmComponentId { get; set; }
        /// <summary>
        /// The daily report compares only the calendar date, so the time of day does not matter
        /// there.
        /// </summary>
        public DateTime RecordTime { get; set; }
        public Guid PedestalId { get; set; }
        public string Remark { get; set; }
    }

    public interface ICpmRecordAppService
    {
        Task<ListResultDto<CpmRecordDto>> GetListAsync();
        Task<CpmRecordDto> CreateAsync(CreateCpmRecordDto input);
    }

    public class CpmRecordAppService : ICpmRecordAppService
    {
        private readonly CpmDbContext _db;

        public CpmRecordAppService(CpmDbContext db)
        {
            _db = db;
        }

        /// <summary>
        /// Inner joins: a record whose component or pedestal id matches no row is left out. The
        /// newest RecordTime comes first.
        /// </summary>
        public async Task<ListResultDto<CpmRecordDto>> GetListAsync() =>
            new(await (from record in _db.CpmRecords
                       join component in _db.CpmComponents on record.CpmComponentId equals component.Id
                       join pedestal in _db.Pedestals on record.PedestalId equals pedestal.Id
                       orderby record.RecordTime descending
                       select new CpmRecordDto
                       {
                           Id = record.Id,
                           CpmComponentId = record.CpmComponentId,
                           CpmComponentCode = component.Code,
                           CpmComponentUniqueNo = component.UniqueNo,
                           PedestalId = record.PedestalId,
                           PedestalName = pedestal.Name,
                           RecordTime = record.RecordTime,
                           Remark = record.Remark
                       }).ToListAsync());

        /// <summary>
        /// Mapster copies the four input fields, and EF Core assigns Id on Add. Pedestal
        /// availability is not consulted here, and the returned DTO has null code, unique number
        /// and pedestal name.
        /// </summary>
        public async Task<CpmRecordDto> CreateAsync(CreateCpmRecordDto input)
        {
            var record = input.Adapt<CpmRecord>();
            _db.CpmRecords.Add(record);
            await _db.SaveChangesAsync();
            return record.Adapt<CpmRecordDto>();
        }
    }
}

namespace Zalvotia.Ics.Cpm.Records.Dtos
{
    public class CreateCpmRecordDto
    {
        public Guid CpmComponentId { get; set; }
        public DateTime RecordTime { get; set; }
        public Guid PedestalId { get; set; }
        public string Remark { get; set; }
    }

    public class CpmRecordDto : CreateCpmRecordDto
    {
        public Guid Id { get; set; }
        public string CpmComponentCode { get; set; }
        public string CpmComponentUniqueNo { get; set; }
        public string PedestalName { get; set; }
    }
}
