/*
 * An inventory thing with an extra sprite for showing it in the world.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Follower", menuName = "Scriptable Objects/Follower")]
public class Follower : InventoryThing
{
    public Sprite WorldSprite;
}
