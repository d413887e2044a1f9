/*
 * Holds per-kind enemy stats and a sprite that Enemy.Setup copies, with Height setting the enemy's
 * vertical placement.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy", menuName = "Scriptable Objects/Enemy")]
public class EnemyBase : ScriptableObject
{
    public string Title = "";
    public Sprite Sprite;
    public float BaseHP = 3;
    public float BaseAttack;
    public float Height = 0.75f;
}
