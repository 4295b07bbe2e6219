/*
 * Each skin string added gets its own copy of the item prefab under this object, appended to
 * Items.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

    public Item ItemPrefab;
    public List<Item> Items = new List<Item>();

    public void Add(string skin)
    {
        var item = Instantiate(ItemPrefab, transform);
        item.SkinString = skin;
        Items.Add(item);
    }
}
