using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items, with their counts, that a loot box or a target holds.
/// </summary>
public class DropInfo : MonoBehaviour {

    [System.Serializable]
    public class Drop {
        public SceneObject so;
        public int count;
    }

    public List<Drop> dropList;
}
