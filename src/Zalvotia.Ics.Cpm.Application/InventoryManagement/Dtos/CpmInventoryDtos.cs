/*
 * DTOs for the component, component-type and godown-entry services, covering create inputs, list
 * filters and outputs.
 */
using System;

namespace Zalvotia.Ics.Cpm.InventoryManagement.Dtos;

public class CpmComponentDto
{
    public Guid Id { get; set; }
    public Guid OrderId { get; set; }
    public Guid? OrderDetailId { get; set; }
    public string NewComponentType { get; set; }
    public string Code { get; set; }
    public int ProjectInCodeNo { get; set; }
    public string UniqueNo { get; set; }
    public bool Instar { get; set; }
}

/// <summary>
/// The component to create; SetCpmComponentInstarAsync reads only id and Instar.
/// </summary>
public class CreateUpdateCpmComponentDto
{
    /// <summary>
    /// Lower-case id is the key SetCpmComponentInstarAsync uses to look up the component; the rest
    /// of this DTO feeds CreateAsync.
    /// </summary>
    public Guid id { get; set; }
    public Guid OrderId { get; set; }
    public string NewComponentType { get; set; }
    public string Code { get; set; }
    public int ProjectInCodeNo { get; set; }
    public string UniqueNo { get; set; }
    public bool Instar { get; set; }
}

/// <summary>
/// A null or empty field leaves its filter off. NotPouringOrderState filters only when true, so
/// false acts like null.
/// </summary>
public class GetCpmComponentListDto
{
    public Guid? OrderId { get; set; }
    public string NewComponentType { get; set; }
    public string Code { get; set; }
    public bool? Instar { get; set; }
    public bool? NotPouringOrderState { get; set; }
}

public class CpmNewComponentTypeDto
{
    public Guid Id { get; set; }
    public string Text { get; set; }
    public string Code { get; set; }
}

public class CreateCpmNewComponentTypeDto
{
    public string Text { get; set; }
    public string Code { get; set; }
}

public class CreateUpdateCpmGodownEntryDetailDto
{
    public Guid BillId { get; set; }
    public Guid CpmComponentId { get; set; }
}

/// <summary>
/// CpmComponentCode is filled only by the list query; create and update results leave it null.
/// </summary>
public class CpmGodownEntryDetailDto : CreateUpdateCpmGodownEntryDetailDto
{
    public Guid Id { get; set; }
    public string CpmComponentCode { get; set; }
}

public class GetCpmGodownEntryDetailListDto
{
    public Guid? BillId { get; set; }
    public Guid? CpmComponentId { get; set; }
}
