/// <summary>
/// Four equipment categories, numbered 0 to 3 in declaration order.
/// </summary>
public enum EquipmentType
{
    Weapon,
    Helmet,
    Armor,
    Boots
}
