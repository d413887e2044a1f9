/*
 * Holds a nested AttributeType enum with two values, ATTACK and DEF.
 */
using UnityEngine;

public static class AbilityUtils
{
    public enum AttributeType
    {
        ATTACK,
        DEF
    }
}
