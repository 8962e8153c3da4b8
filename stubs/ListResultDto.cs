// Stand-in for Volo.Abp.Application.Dtos.ListResultDto<T> (Volo.Abp.Ddd.Application is not served): a list of items.
using System;
using System.Collections.Generic;

namespace Volo.Abp.Application.Dtos;

public class ListResultDto<T>
{
    public IReadOnlyList<T> Items { get; set; } = Array.Empty<T>();

    public ListResultDto()
    {
    }

    public ListResultDto(IReadOnlyList<T> items)
    {
        Items = items;
    }
}
