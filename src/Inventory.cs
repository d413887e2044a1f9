using System.Linq;
using R3;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Player stats exposed as reactive properties so they can be observed.
/// </summary>
public class PlayerData
{
    public ReactiveProperty<float> HP;
    public ReactiveProperty<float> Attack;
    public ReactiveProperty<int> InventoryCapacity = new ReactiveProperty<int>(6);
    public ReactiveProperty<Weapon> EquipedWeapon = new(null);

    /// <summary>
    /// Sums base attack, the equipped weapon's attack and every ATTACK PassiveAddEffect of every
    /// ability on every carried item; e.g. base 1 + weapon 2 + two +1 effects = 5.
    /// </summary>
    public float ComputedAttack
    {
        get
        {            
            float a =  Attack.Value;
            if(EquipedWeapon.Value != null)
                a += EquipedWeapon.Value.Attack;

            // Walks from items to their abilities and then to each ability's effects; an item
            // whose effects list is null would throw here.
            foreach (PassiveAddEffect effect in Inventory.Items.SelectMany(item => item.effects).SelectMany(e=> e.effects).Where(e=> e is PassiveAddEffect { attributeType: AbilityUtils.AttributeType.ATTACK }))
            {
                a += effect.amount;
            }

            return a;
        }
    }

    /// <summary>
    /// Assigned in the constructor after the stats, because Inventory keeps a reference back to
    /// this PlayerData.
    /// </summary>
    public Inventory Inventory;

    public PlayerData()
    {
        HP = new(5);
        Attack = new(1);

        Inventory = new(this);        
    }
}

public class Inventory
{
    private PlayerData playerData;
    public ObservableList<Item> Items = new();
    public ObservableList<Item> Followers = new();

    public Inventory(PlayerData data)
    {
        playerData = data;
    }

    /// <summary>
    /// Silently drops the item once the count reaches capacity; with the default capacity of 6, a
    /// seventh item is ignored.
    /// </summary>
    public void AddItem(Item item)
    {
        if (Items.Count >= playerData.InventoryCapacity.Value)
            return;

        Items.Add(item);
    }

    public void Equip(Item item)
    {
        // Sets the value on the same property, so its subscribers are notified of the change.
        if(item is Weapon weapon)
            playerData.EquipedWeapon.Value = weapon;
    }

}
