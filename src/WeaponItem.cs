/*
 * Holds a weapon's damage per SceneObject.Type, a fallback damage of 10, and a sprite index.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponItem : MonoBehaviour {

    [System.Serializable]
    public class Damage{
        public SceneObject.Type type;
        public float damage;
    }
    public List<Damage> damageList;
    public int numButtonSprite;
    public float damageDefault = 10f;
}
