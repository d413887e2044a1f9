/*
 * Defines inventory assets: a base with icon, title and description; items that add a quantity,
 * flags and ability lists; and weapons that add an attack value included in PlayerData's attack
 * total.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon", menuName = "Scriptable Objects/Weapon")]
public class Weapon : Item
{
    public float Attack;
}

public abstract class InventoryThing : ScriptableObject
{
    public Sprite Icon;
    public string Title = "";
    public string Description = "";
}

[CreateAssetMenu(fileName = "Item", menuName = "Scriptable Objects/Item")]
public class Item : InventoryThing
{       
    public int RemainingQty;
    public bool IsConsumable;
    public bool AddedToSlots;

    public List<AbilityData> effects = new();
}
