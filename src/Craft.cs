using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The recipes; type is the index of the craft tab that shows a recipe.
/// </summary>
public class Craft : MonoBehaviour {

    [System.Serializable]
    public class Com {
        public SceneObject soCom;
        public int count;
    }

    [System.Serializable]
    public class CraftInstruction {
        public int type;
        public SceneObject soCraft;
        public List<Com> comList;
    }

    public List<CraftInstruction> craftList;
    public CraftInstruction selectedCraftInstruction;
}
