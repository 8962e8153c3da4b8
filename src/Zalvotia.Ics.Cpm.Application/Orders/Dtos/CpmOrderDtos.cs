/*
 * DTOs for orders and order details. CpmOrderDto adds the project's name from a join, and the
 * detail output is the import input plus its Id.
 */
using System;

namespace Zalvotia.Ics.Cpm.Orders.Dtos;

public class CpmOrderDto
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public Guid ProjectId { get; set; }
    public string ProjectName { get; set; }
}

public class CreateCpmOrderDetailDto
{
    public Guid OrderId { get; set; }
    public string NewComponentType { get; set; }
    public string Code { get; set; }
    public string Size { get; set; }
    /// <summary>
    /// Sets how many components the import creates for this row.
    /// </summary>
    public int Count { get; set; }
    public float CubicMeter { get; set; }
    public string Sling { get; set; }
    public string Concrete { get; set; }
    public string Feature { get; set; }
    public string Remark { get; set; }
}

public class CpmOrderDetailDto : CreateCpmOrderDetailDto
{
    public Guid Id { get; set; }
}
