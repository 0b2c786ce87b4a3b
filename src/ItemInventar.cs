using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the inventory or of the loot panel, and the weapon slot.
/// </summary>
public class ItemInventar : MonoBehaviour {
    public int id;
    public Text CountText;
    public Image ItemImage;

    /// <summary>
    /// An inventory row: selects its item for the item action button.
    /// </summary>
    public void b_item_click() {
        MainController main = MainController.Instance;
        main.ui.soItemSelectForAction = main.sceneObjectCollection.SoList[id];
        main.ui.show_item_action_button();
    }

    /// <summary>
    /// A row of the loot box: moves the item into the inventory and refreshes the loot view.
    /// </summary>
    public void b_box_item_click() {
        MainController main = MainController.Instance;
        DropInfo.Drop drop = main.dropInfo.dropList.Find(d => d.so.ID == id);
        main.dropInfo.dropList.Remove(drop);
        main.inventar.AddDropItem(id, drop.count);
        main.ui.b_lootOpen();
        main.dropInfo.GetComponent<LootAddObject>().showLoot();
    }
}
