using UnityEngine;

/// <summary>
/// An item or object of the world; its name is the object's name, and an item's ID is its index in
/// SceneObjectCollection.SoList.
/// </summary>
public class SceneObject : MonoBehaviour {
    public enum Type { Item, Tree, Stone, Animal }
    public Type type;
    public int ID;
    public Sprite icon;
    public bool isFood, isEquip, isBuild;
}
