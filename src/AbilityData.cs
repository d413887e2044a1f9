/*
 * Defines ability assets: a label, a description and a list of effect objects that items carry and
 * that PlayerData's attack total scans for ATTACK passive amounts.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AbilityData", menuName = "Scriptable Objects/AbilityData")]
public class AbilityData : ScriptableObject
{
    public string label;
    public string description;

    /// <summary>
    /// Serialized by reference with the concrete type kept, so one list holds mixed AbilityEffect
    /// subclasses, each with its own fields.
    /// </summary>
    [SerializeReference]
    public List<AbilityEffect> effects;

    void OnEnable()
    {
        if (string.IsNullOrEmpty(label)) label = this.name;
        if (effects == null) effects = new List<AbilityEffect>();
    }

}

[System.Serializable]
public abstract class AbilityEffect 
{
    public abstract void Execute();
}

/// <summary>
/// Its amount is summed into PlayerData.ComputedAttack when its attributeType is ATTACK.
/// </summary>
[System.Serializable]
class PassiveAddEffect : AbilityEffect
{
    public int amount;
    public AbilityUtils.AttributeType attributeType;
    public override void Execute()
    {
    }
}

[System.Serializable]
class OnAttacEffect : AbilityEffect
{
    public float force;
    public override void Execute()
    {
    }
}
