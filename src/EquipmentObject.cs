/*
 * Editor-creatable asset that stores an equipment name and its EquipmentType.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Equipment", menuName = "ScriptableObjects/EquipmentObject", order = 1)]
public class EquipmentObject : ScriptableObject
{
    public string equipmentName;
    public EquipmentType equipmentType;
}
