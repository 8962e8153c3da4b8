/*
 * Lists the pedestals a production record may use. A pedestal is free when no other record still
 * holds it, and results are sorted by name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals
{
    public class PrefabricationYardPedestal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public interface IPrefabricationYardPedestalAppService
    {
        Task<ListResultDto<PrefabricationYardPedestalDto>> GetAllFreeListAsync(Guid? id);
    }

    public class PrefabricationYardPedestalAppService : IPrefabricationYardPedestalAppService
    {
        private readonly Cpm.CpmDbContext _db;

        public PrefabricationYardPedestalAppService(Cpm.CpmDbContext db)
        {
            _db = db;
        }

        /// <summary>
        /// A pedestal is taken while a production record on it has a component that no godown-entry detail
        /// holds yet; the record of id (the one being edited) takes none.
        /// </summary>
        public async Task<ListResultDto<PrefabricationYardPedestalDto>> GetAllFreeListAsync(Guid? id)
        {
            // This stays an IQueryable, so taken runs as a subquery inside the pedestal query, in
            // one database call. With id null, no record is excluded. Example: pedestal 1 has a
            // record whose component no detail names, so it is taken; once a godown-entry detail
            // names that component, pedestal 1 is free again.
            var taken = _db.CpmRecords
                .Where(record => record.Id != id && !_db.CpmGodownEntryDetails.Any(detail => detail.CpmComponentId == record.CpmComponentId))
                .Select(record => record.PedestalId);
            return new(await _db.Pedestals.Where(pedestal => !taken.Contains(pedestal.Id))
                .OrderBy(pedestal => pedestal.Name).ProjectToType<PrefabricationYardPedestalDto>().ToListAsync());
        }
    }
}

namespace Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos
{
    public class PrefabricationYardPedestalDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
