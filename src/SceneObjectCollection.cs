using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item prefabs, indexed by their ID.
/// </summary>
public class SceneObjectCollection : MonoBehaviour {
    public List<SceneObject> SoList;
}
