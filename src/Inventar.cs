using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's items: item ID to count.
/// </summary>
public class Inventar : MonoBehaviour {
    public Dictionary<int, int> inventarDictionary = new Dictionary<int, int>();

    public void AddDropItem(int id, int count) {
        int old;
        inventarDictionary.TryGetValue(id, out old);
        inventarDictionary[id] = old + count;
    }

    public void AddDropItem(SceneObject so) {
        AddDropItem(so.ID, 1);
    }

    /// <summary>
    /// Lowers the count; the key is dropped when none are left.
    /// </summary>
    public void RemoveItem(int id, int count) {
        inventarDictionary[id] -= count;
        if (inventarDictionary[id] <= 0)
            inventarDictionary.Remove(id);
    }

    /// <summary>
    /// Takes one; returns whether any of that item are left.
    /// </summary>
    public bool RemoveItem(SceneObject so) {
        RemoveItem(so.ID, 1);
        return inventarDictionary.ContainsKey(so.ID);
    }
}
