// Stand-in for Volo.Abp.Domain.Entities.EntityNotFoundException (Volo.Abp.Ddd.Domain is not served).
using System;

namespace Volo.Abp.Domain.Entities;

public class EntityNotFoundException : AbpException
{
    public EntityNotFoundException(Type entityType, object id) : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
    {
    }
}
