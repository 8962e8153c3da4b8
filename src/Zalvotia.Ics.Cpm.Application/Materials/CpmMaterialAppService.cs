/*
 * Lists materials filtered by parts of their code, name and model. Only the seed data in
 * CpmDbContext adds rows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Cpm.Materials;

public class CpmMaterial
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Model { get; set; }
}

public class CpmMaterialDto
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Model { get; set; }
}

/// <summary>
/// In the query a null field becomes an empty string, which every value contains, so a null field
/// matches all materials. The three filters apply together.
/// </summary>
public class GetCpmMaterialListDto
{
    public string Code { get; set; }
    public string Name { get; set; }
    public string Model { get; set; }
}

public interface ICpmMaterialAppService
{
    Task<ListResultDto<CpmMaterialDto>> GetListAsync(GetCpmMaterialListDto input);
}

/// <summary>
/// Has only a list method. Results are sorted by Code and mapped to CpmMaterialDto inside the
/// query.
/// </summary>
public class CpmMaterialAppService : ICpmMaterialAppService
{
    private readonly CpmDbContext _db;

    public CpmMaterialAppService(CpmDbContext db)
    {
        _db = db;
    }

    /// <summary>
    /// The materials whose code, name and model each contain the given part.
    /// </summary>
    public async Task<ListResultDto<CpmMaterialDto>> GetListAsync(GetCpmMaterialListDto input) =>
        new(await _db.CpmMaterials
            .Where(material => material.Code.Contains(input.Code ?? "") && material.Name.Contains(input.Name ?? "") && material.Model.Contains(input.Model ?? ""))
            .OrderBy(material => material.Code).ProjectToType<CpmMaterialDto>().ToListAsync());
}
