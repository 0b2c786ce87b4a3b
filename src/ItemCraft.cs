using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A recipe row of the craft panel, and a component slot of the selected recipe.
/// </summary>
public class ItemCraft : MonoBehaviour {
    public int id;
    public Craft.CraftInstruction craftInstruction;
    public new Text name;
    public Image icon;
    public Image backImage;

    public void b_click() {
        MainController main = MainController.Instance;
        main.craft.selectedCraftInstruction = craftInstruction;
        main.ui.craftInstructionSelected();
    }
}
