namespace Zalvotia.Ics.Cpm.Enums;

/// <summary>
/// The form that opened the component picker.
/// </summary>
public enum CpmComponentState
{
    ProductionComponent,
    ProductionRecords,
    Godown,
    Outbound
}

public enum CpmComponentType
{
    Beam,
    Slab,
    Column,
    Wall
}
