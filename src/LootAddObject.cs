/*
 * Rebuilds the box side of the loot panel from the DropInfo that MainController currently holds.
 * It destroys the old rows and empties the list, then makes one row from ItemBoxLootPrefab for
 * each drop, showing the drop's count and icon. Each row keeps the item ID that b_box_item_click
 * looks up.
 */
using UnityEngine;

/// <summary>
/// A loot box: its DropInfo is shown on the box side of the loot panel.
/// </summary>
public class LootAddObject : MonoBehaviour {

    public void showLoot() {
        MainController main = MainController.Instance;
        UIController ui = main.ui;
        foreach (ItemInventar item in ui.ItemBoxLootList) {
            Destroy(item.gameObject);
        }
        ui.ItemBoxLootList.Clear();
        foreach (DropInfo.Drop drop in main.dropInfo.dropList) {
            GameObject go = Instantiate(ui.ItemBoxLootPrefab);
            go.transform.parent = ui.BoxLootRectPath;
            go.name = "itemBox";
            go.transform.localScale = new Vector3(1, 1, 1);
            ItemInventar item = go.GetComponent<ItemInventar>();
            item.id = drop.so.ID;
            item.CountText.text = string.Empty + drop.count;
            item.ItemImage.sprite = drop.so.icon;
            ui.ItemBoxLootList.Add(item);
        }
    }
}
