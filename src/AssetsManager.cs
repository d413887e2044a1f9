/*
 * Loads enemy base assets, items and prefabs from Resources folders when constructed and indexes
 * each kind by asset name. These names are the keys LevelManager later looks up, such as the
 * "Enemy" and "Player" prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetsManager
{
    public Dictionary<string, Item> Items = new();
    public Dictionary<string, EnemyBase> EnemiesBasesDict = new();
    public Dictionary<string, GameObject> Prefabs = new();

    public AssetsManager()
    {
        EnemyBase[] bases = Resources.LoadAll<EnemyBase>("Data/Enemies");
        foreach (EnemyBase asset in bases)
        {
            // Dictionary.Add throws on a repeated key, so two assets with one name in a folder
            // stop the constructor.
            EnemiesBasesDict.Add(asset.name, asset);
            Debug.Log("Asset loaded: " + asset.name);
        }

        Item[] items = Resources.LoadAll<Item>("Data/Items");
        foreach (Item it in items)
        {
            Items.Add(it.name, it);
            Debug.Log("Asset loaded: " + it.name);
        }

        GameObject[] prefabs = Resources.LoadAll<GameObject>("Prefabs");
        foreach (GameObject pr in prefabs)
        {
            Prefabs.Add(pr.name, pr);
            Debug.Log("Prefab loaded: " + pr.name);
        }
    }
}
