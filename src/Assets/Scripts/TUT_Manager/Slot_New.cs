/*
 * Inspector data for one slot: equip type, index, two perk links, purchase flag.
 */
using UnityEngine;

public class Slot_New : MonoBehaviour
{
    public AWE_global.SlotType EquipType;
    public int Auto_InedxNumber;
    public int MyPerkLink_1;
    public int MyPerkLink_2;
    public bool BuyedPerkSlot;
}
