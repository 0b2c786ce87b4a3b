/*
 * Drives the in-game HUD and its panels from the main controller's state. Reactive subscriptions
 * on hp, food, xp, isAction, timeShowIndicator and isBuild update bars, texts, the damage flash
 * and button visibility. The inventory and loot panels keep paired lists of spawned rows matched
 * to the inventory dictionary. The craft panel builds one row per recipe and marks which recipes
 * the inventory covers. Button handlers eat, equip, build, craft, attack, save and change scenes.
 * Init must run before any other member, because it is the only place main is assigned and the
 * lists are created.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using DG.Tweening.Core;

public class UIController : MonoBehaviour {
    /// <summary>
    /// Assigned only in Init; every other method reads the game state through it.
    /// </summary>
    private MainController main;

    [Header("Screens")]
    public GameObject lose;

    [Header("Game")]
    public Image hp_image;
    public Image food_image;
    public Image xp_image;
    public Text xp_indicator_text;

    public CanvasGroup indicatorCanvasGroup;
    public Image indicatorImage;
    public Image iconIndicatorImage;
    public Text indicatorText;
    /// <summary>
    /// The timeShowIndicator subscription hides the indicator only while this is true, and clears
    /// it when it does.
    /// </summary>
    public bool isShowIndicator = false;
    public Image hpDamageImage;

    [Header("GameControl")]
    public GameObject goActionButton;
    public Image b_attackImage, b_actionImage;
    public List<Sprite> attackIconList;
    public List<Sprite> actionIconList;

    [Header("Inventar")]
    public GameObject goInventar;
    public RectTransform InventarRectPath;
    public GameObject ItemPrefab;
    /// <summary>
    /// Paired with ItemInventarList: index i in both lists describes the same spawned row, so rows
    /// are always added and removed at the same index in both.
    /// </summary>
    public List<int> ItemInventarIdList;
    public List<ItemInventar> ItemInventarList;
    [HideInInspector]public SceneObject soItemSelectForAction;
    public GameObject bgo_selectAction;
    public ItemInventar weaponItem;
    public Sprite spr_hand;
    public Text hp_text, food_text, xp_text;

    [Header("Loot Box")]
    public GameObject goLoot;
    public RectTransform InventarLootRectPath;
    public RectTransform BoxLootRectPath;
    public GameObject ItemInventarLootPrefab;
    public GameObject ItemBoxLootPrefab;
    /// <summary>
    /// Same pairing as the inventory lists, but for the loot panel's inventory column, so the two
    /// panels track their rows independently.
    /// </summary>
    [HideInInspector]public List<int> ItemInventarIdLootList;
    [HideInInspector]public List<ItemInventar> ItemInventarLootList;
    [HideInInspector]public List<ItemInventar> ItemBoxLootList;

    [Header("Craft")]
    public GameObject goCraft;

    public List<GameObject> b_tabList;
    public List<GameObject> tabList;
    public List<RectTransform> rectTabList;
    public List<ItemCraft> itemComList;
    public GameObject itemCraftPrefab;
    public Image iconCraft;
    public Text textNameCraft;
    public GameObject b_craft;
    public Sprite sButtonLight, sButtonDark;
    /// <summary>
    /// Filled in step with imageInstractionList by createCraftInstruction, so index i is a recipe
    /// and its row background.
    /// </summary>
    public List<Craft.CraftInstruction> craftInstractionList;
    public List<Image> imageInstractionList;
    public RectTransform buttonRukzakTransform;
    

    [Header("Build")]
    public List<GameObject> hideToBuildObject;
    public GameObject bgo_cancel;
    public GameObject bgo_build;


    [Header("Other")]
    public float hp_old = 0f;

    /// <summary>
    /// Every list is replaced with a new empty one, discarding anything set in the inspector,
    /// before the subscriptions and craft rows are built.
    /// </summary>
    public void Init () {
        main = MainController.Instance;
        ItemInventarIdList = new List<int>();
        ItemInventarList = new List<ItemInventar>();
        ItemInventarIdLootList = new List<int>();
        ItemInventarLootList = new List<ItemInventar>();
        ItemBoxLootList = new List<ItemInventar>();
        craftInstractionList = new List<Craft.CraftInstruction>();
        imageInstractionList = new List<Image>();
        rxSubscriptions();
        createCraftInstruction();
    }

    private void rxSubscriptions() {
        // Seeded with the current hp so that re-emitting the same value is not treated as damage.
        hp_old = main.hp.Value;
        main.hp.Subscribe(value =>
        {
            // hp is a float from 0 to 100, so 75 gives a fill of 0.75.
            hp_image.fillAmount = (value / 100);
            hp_text.text = string.Empty + value + "/100";
            // The red flash fades in to 0.4 over 0.15 s and back out, and only when hp fell and is
            // below 100.
            if (value < 100 && value < hp_old)
            {
                hpDamageImage.DOFade(0.4f,0.15f).OnComplete(()=> {
                    hpDamageImage.DOFade(0, 0.15f);
                });
            }
            hp_old = value;
            // Lose is called on every emission at or below zero, not just the first.
            if(value <= 0)
            {
                main.Lose();
            }
            
        }).AddTo(this);

        main.food.Subscribe(value =>
        {
            food_text.text = string.Empty + value + "/100";
            food_image.fillAmount = (value / 100);
        }).AddTo(this);

        main.xp.Subscribe(value =>
        {
            // Only one level is gained per emission, but writing the remainder back into xp
            // re-enters this subscriber, so a large gain cascades through several levels. The level
            // is raised first, so the remainder is tested against the next level's threshold.
            if (value >= main.xpLevelUpList[main.level.Value])
            {
                // Example with thresholds [100, 250] at level 0 and xp 120: level becomes 1, xp
                // becomes 20, and the nested emission shows "20/250".
                main.level.Value++;
                main.xp.Value = value - main.xpLevelUpList[main.level.Value - 1];
            }
            // Reads main.xp.Value rather than value, so after a level-up the text shows the
            // remainder written back above.
            xp_text.text = main.xp.Value + "/" + main.xpLevelUpList[main.level.Value];
            xp_image.fillAmount = main.xp.Value / main.xpLevelUpList[main.level.Value];
            xp_indicator_text.text = "Level " + main.level.Value;
        }).AddTo(this);

        // The icon is refreshed only when something is selected; object ID 83 gets the second
        // action icon, anything else the first.
        main.isAction.Subscribe(b =>
        {
            if(main.SelectedSceenObject != null)
            {
                if(main.SelectedSceenObject.ID == 83)
                    b_actionImage.sprite = actionIconList[1];
                else
                    b_actionImage.sprite = actionIconList[0];
            }
            goActionButton.SetActive(b);
        }).AddTo(this);

        main.timeShowIndicator.Where(value => isShowIndicator && value <= 0).Subscribe(b =>
        {
            isShowIndicator = false;
            hide_indicator();
        });

        // Build mode shows the build and cancel buttons and hides every object in
        // hideToBuildObject, and the reverse when it ends.
        main.isBuild.Subscribe(b =>
        {
            bgo_build.SetActive(b);
            bgo_cancel.SetActive(b);
            foreach (var go in hideToBuildObject)
            {
                go.SetActive(!b);
            }
            // Writing true and then false ensures the false emission happens even if isAction was
            // already false, so the action button always ends hidden.
            main.isAction.Value = true;
            main.isAction.Value = false;
        });
    }

    /// <summary>
    /// For each tab index j, recipes whose type equals j get a row under rectTabList[j]; recipes
    /// whose type has no tab get no row. Rows are appended in tab order, which keeps the two
    /// instruction lists aligned. Names and icons come from SoList by the crafted object's ID. An
    /// empty craftList throws on the final selection.
    /// </summary>
    private void createCraftInstruction() {
        for (int j = 0; j < tabList.Count; j++) {
            List<Craft.CraftInstruction> tempListCraft = new List<Craft.CraftInstruction>(main.craft.craftList.FindAll(value=>value.type == j));
            for (int i = 0; i < tempListCraft.Count; i++) {
                GameObject go = Instantiate(itemCraftPrefab);
                // Setting parent this way keeps the world scale, so local scale is reset to 1 to
                // match the layout.
                go.transform.parent = rectTabList[j];
                go.transform.localScale = new Vector3(1, 1, 1);
                go.name = "itemInstruction";
                ItemCraft itemCraft = go.GetComponent<ItemCraft>();
                itemCraft.id = tempListCraft[i].soCraft.ID;
                itemCraft.craftInstruction = tempListCraft[i];
                itemCraft.name.text = string.Empty + main.sceneObjectCollection.SoList[itemCraft.id].name;
                itemCraft.icon.sprite = main.sceneObjectCollection.SoList[itemCraft.id].icon;
                craftInstractionList.Add(tempListCraft[i]);
                imageInstractionList.Add(itemCraft.backImage);
            }
        }
        main.craft.selectedCraftInstruction = main.craft.craftList[0];
    }
    
    /// <summary>
    /// A recipe row turns red when any component is absent from the inventory or needs more than is
    /// held, for example 3 wood needed with 2 held; a recipe with no components stays white.
    /// </summary>
    public void checkCraftAllInstruction(){
        for (int i = 0; i < craftInstractionList.Count; i++) {
            bool b = false;
            for (int j = 0; j < craftInstractionList[i].comList.Count; j++) {
                if (!main.inventar.inventarDictionary.ContainsKey(craftInstractionList[i].comList[j].soCom.ID) || craftInstractionList[i].comList[j].count > main.inventar.inventarDictionary[craftInstractionList[i].comList[j].soCom.ID]) {
                    b = true;
                    break;
                }
            }
            imageInstractionList[i].color = b ? Color.red : Color.white;
        }
    }

    /// <summary>
    /// Shows the selected recipe in the fixed component slots: each slot up to the recipe's
    /// component count shows the required amount, white when held count covers it, and the rest are
    /// hidden. Components beyond the slot count are not shown but still count for the craft button
    /// below.
    /// </summary>
    public void craftInstructionSelected() {
        VSound.Tap();
        Craft.CraftInstruction ci = main.craft.selectedCraftInstruction;
        iconCraft.sprite = ci.soCraft.icon;
        textNameCraft.text = ci.soCraft.name;
        for (int i = 0; i < itemComList.Count; i++) {
            if (i < ci.comList.Count) {
                itemComList[i].icon.enabled = true;
                itemComList[i].name.enabled = true;
                itemComList[i].icon.sprite = ci.comList[i].soCom.icon;
                int countInInventar = 0;
                if (main.inventar.inventarDictionary.ContainsKey(ci.comList[i].soCom.ID)) {
                    countInInventar = main.inventar.inventarDictionary[ci.comList[i].soCom.ID];
                }
                itemComList[i].name.text = ci.comList[i].soCom.name + "\n" + ci.comList[i].count;
                itemComList[i].name.color = ci.comList[i].count <= countInInventar ? Color.white : Color.red;
            } else {
                itemComList[i].icon.enabled = false;
                itemComList[i].name.enabled = false;
            }
        }
        bool isEnoughMaterial = true;
        for (int j = 0; j < ci.comList.Count; j++) {
            if (!main.inventar.inventarDictionary.ContainsKey(ci.comList[j].soCom.ID) || ci.comList[j].count > main.inventar.inventarDictionary[ci.comList[j].soCom.ID]) {
                isEnoughMaterial = false;
                break;
            }
        }
        // Disabling the Button component stops clicks, so b_craftButton can only run when every
        // component is covered.
        b_craft.GetComponent<Button>().enabled = isEnoughMaterial;
        b_craft.GetComponent<Image>().sprite = isEnoughMaterial ? sButtonLight : sButtonDark;
    }

    #region inventar
    public void b_inventarOpen() {
        VSound.Tap();
        goInventar.SetActive(true);
        // The first call adds rows for new item ids. The second call, which then adds none,
        // removes rows for items that are gone and refreshes the counts.
        inventarShow();
        inventarShow();
    }

    /// <summary>
    /// Rows made in the add loop get their counts once; existing rows are only refreshed in the
    /// cleanup branch.
    /// </summary>
    private void inventarShow() {
        // A row is added for each item id that has none yet. The cleanup branch below only runs
        // when nothing was added.
        var list = new List<int>(main.inventar.inventarDictionary.Keys.Except(ItemInventarIdList));
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            GameObject go = Instantiate(ItemPrefab);
            go.transform.parent = InventarRectPath;
            go.name = "item";
            go.transform.localScale = new Vector3(1, 1, 1);
            ItemInventar item = go.GetComponent<ItemInventar>();
            item.id = list[i];
            item.CountText.text = string.Empty + main.inventar.inventarDictionary[item.id];
            item.ItemImage.sprite = main.sceneObjectCollection.SoList[item.id].icon;
            ItemInventarIdList.Add(item.id);
            ItemInventarList.Add(item);
        }
        if (count <= 0)
        {
            for (int i = 0; i < ItemInventarList.Count; i++)
            {
                if (!main.inventar.inventarDictionary.ContainsKey(ItemInventarList[i].id))
                {
                    Destroy(ItemInventarList[i].gameObject);
                    ItemInventarList.RemoveAt(i);
                    ItemInventarIdList.RemoveAt(i);
                    // Stepping back keeps the row that slid into index i from being skipped: with
                    // rows [5, 7, 9] and 7 gone, 9 is checked next.
                    i--;
                }
                else
                {
                    ItemInventarList[i].CountText.text = string.Empty + main.inventar.inventarDictionary[ItemInventarList[i].id];
                }
            }
        }
    }

    public void b_inventarClose() {
        VSound.Tap();
        goInventar.SetActive(false);
    }
    #endregion

    #region loot
    
        /// <summary>
        /// Same two-pass pattern as b_inventarOpen, applied to the loot panel's own lists.
        /// </summary>
        public void b_lootOpen() {
            VSound.Tap();
            goLoot.SetActive(true);
            inventarLootShow();
            inventarLootShow();
        }

        private void inventarLootShow() {
            var list = new List<int>(main.inventar.inventarDictionary.Keys.Except(ItemInventarIdLootList));
            int count = list.Count;
            for (int i = 0; i < count; i++) {
                GameObject go = Instantiate(ItemInventarLootPrefab);
                go.transform.parent = InventarLootRectPath;
                go.name = "itemInvent";
                go.transform.localScale = new Vector3(1, 1, 1);
                ItemInventar item = go.GetComponent<ItemInventar>();
                item.id = list[i];
                item.CountText.text = string.Empty + main.inventar.inventarDictionary[item.id];
                item.ItemImage.sprite = main.sceneObjectCollection.SoList[item.id].icon;
                ItemInventarIdLootList.Add(item.id);
                ItemInventarLootList.Add(item);
            }
            if (count <= 0) {
                for (int i = 0; i < ItemInventarLootList.Count; i++) {
                    if (!main.inventar.inventarDictionary.ContainsKey(ItemInventarLootList[i].id)) {
                        Destroy(ItemInventarLootList[i].gameObject);
                        ItemInventarLootList.RemoveAt(i);
                        ItemInventarIdLootList.RemoveAt(i);
                        i--;
                    } else {
                        ItemInventarLootList[i].CountText.text = string.Empty + main.inventar.inventarDictionary[ItemInventarLootList[i].id];
                    }
                }
            }
        }

        public void b_lootClose() {
            VSound.Tap();
            goLoot.SetActive(false);
        }

    #endregion

    #region Craft

    public void b_craftOpen() {
        VSound.Tap();
        goCraft.SetActive(true);
        craftInstructionSelected();
        checkCraftAllInstruction();
    }
    /// <summary>
    /// Crafting changes inventory counts, so the inventory rows are brought back in sync on close.
    /// </summary>
    public void b_craftClose() {
        VSound.Tap();
        goCraft.SetActive(false);
        inventarShow();
        inventarShow();
    }
    /// <summary>
    /// Materials are not checked here; the button is only enabled when craftInstructionSelected
    /// found them sufficient. Each component count is removed, one crafted item added, and 10 xp
    /// granted, which can trigger a level-up through the xp subscription. The panels are then
    /// redrawn, and a copy of the icon flies to the backpack button over 1.5 s, fades over 0.5 s
    /// and is destroyed.
    /// </summary>
    public void b_craftButton() {
        VSound.Tap();
        Craft.CraftInstruction ci = main.craft.selectedCraftInstruction;
        for (int i = 0; i < ci.comList.Count; i++) {
            main.inventar.RemoveItem(ci.comList[i].soCom.ID, ci.comList[i].count);
        }
        main.inventar.AddDropItem(ci.soCraft.ID, 1);
        main.xp.Value += 10;
        MessageQueue.Add(new Message("Add " + 10 + " exp"));
        craftInstructionSelected();
        checkCraftAllInstruction();
        GameObject flyItem = Instantiate(iconCraft.gameObject);
        flyItem.transform.parent = goCraft.transform;
        flyItem.GetComponent<RectTransform>().position = iconCraft.gameObject.GetComponent<RectTransform>().position;
        flyItem.GetComponent<RectTransform>().DOMove(buttonRukzakTransform.position, 1.5f).SetEase(Ease.OutCirc).OnComplete(() => {
            flyItem.GetComponent<Image>().DOFade(0,0.5f).OnComplete(()=> {
                Destroy(flyItem);
            });
        });
        VSound.Play("Craft");
    }

    /// <summary>
    /// Only tab num is shown; its button is disabled and light, the rest enabled and dark. A num
    /// outside the range hides every tab and darkens every button.
    /// </summary>
    public void b_tabClick(int num) {
        VSound.Tap();
        for (int i = 0; i < tabList.Count; i++){
            tabList[i].SetActive(num == i);
        }
        for (int i = 0; i < b_tabList.Count; i++) {
            if (i != num) {
                b_tabList[i].GetComponent<Button>().enabled = true;
                b_tabList[i].GetComponent<Image>().sprite = sButtonDark;
            }  else {
                b_tabList[i].GetComponent<Button>().enabled = false;
                b_tabList[i].GetComponent<Image>().sprite = sButtonLight;
            }
        }
    }

    #endregion

    #region Test

    /// <summary>
    /// Checks run in order and the first match wins: pickup, then loot container, then object ID
    /// 83, which saves the game.
    /// </summary>
    public void b_ActionLoot() {
        VSound.Tap();
        if(main.SelectedSceenObject != null) {
            if(main.SelectedSceenObject.GetComponent<PickupObject>() != null)
            {
                main.SelectedSceenObject.GetComponent<PickupObject>().isTake.Value = true;
                VSound.Play("pickup");
            }
                
            else if (main.SelectedSceenObject.GetComponent<LootAddObject>() != null) {
                // The drop info is stored on main before the loot panel opens and showLoot runs.
                main.dropInfo = main.SelectedSceenObject.GetComponent<DropInfo>();
                b_lootOpen();
                main.SelectedSceenObject.GetComponent<LootAddObject>().showLoot();
            }
            else if(main.SelectedSceenObject.ID == 83)
            {
                main.SaveProgress(false,false);
                MessageQueue.Add(new Message("Game Save"));
            }
               
        }
    }

    /// <summary>
    /// The fill tweens to value / max, so 3 of 10 gives 0.3. At zero, a short time is written to
    /// timeShowIndicator; the subscription hides the indicator once that reaches zero while
    /// isShowIndicator is true.
    /// </summary>
    public void change_indicator(Sprite icon,string text, float value, float max)
    {
        indicatorCanvasGroup.DOFade(1f,0.2f);
        iconIndicatorImage.sprite = icon;
        indicatorText.text = text;
        indicatorImage.DOFillAmount(value / max, 0.2f);
        if (value <= 0f)
            main.timeShowIndicator.Value = 0.05f;
    }

    public void hide_indicator()
    {
        indicatorCanvasGroup.DOFade(0f,0.1f);
    }

    #endregion

    /// <summary>
    /// The label is picked in order food, equip, build; an item that is none of these keeps the
    /// previous label.
    /// </summary>
    public void show_item_action_button()
    {
        bgo_selectAction.SetActive(true);
        CanvasGroup cg = bgo_selectAction.GetComponent<CanvasGroup>();
        cg.DOFade(1f,0.1f);
        if (soItemSelectForAction.isFood)
            bgo_selectAction.GetComponentInChildren<Text>().text = "Eat";
        else if (soItemSelectForAction.isEquip)
            bgo_selectAction.GetComponentInChildren<Text>().text = "Equip";
        else if (soItemSelectForAction.isBuild)
            bgo_selectAction.GetComponentInChildren<Text>().text = "Build";
    }

    public void hide_item_action_button()
    {
        // Fades only a visible button, and deactivates it once the fade ends.
        if (bgo_selectAction.activeSelf)
        {
            CanvasGroup cg = bgo_selectAction.GetComponent<CanvasGroup>();
            cg.DOFade(0f, 0.1f).OnComplete(()=> {
                bgo_selectAction.SetActive(false);
            });
        }
            
    }

    /// <summary>
    /// Food adds to hp and food, each clamped to 0–100, so 90 hp plus 20 gives 100. Equipping first
    /// unequips any current weapon, which returns it to the inventory and destroys its object.
    /// Anything else can only switch build mode on, never off. The action button hides whenever
    /// RemoveItem returns false.
    /// </summary>
    public void b_action_select_item()
    {
        VSound.Tap();
        if (soItemSelectForAction.isFood)
        {
            Food food = soItemSelectForAction.GetComponent<Food>();
            main.hp.Value = Mathf.Clamp(food.hpAdd + main.hp.Value, 0f, 100f);
            main.food.Value = Mathf.Clamp(food.foodAdd + main.food.Value, 0f, 100f);
            if(!main.inventar.RemoveItem(soItemSelectForAction))
                hide_item_action_button();
            inventarShow();
            VSound.Play("PlayerEating");
        }
        else if (soItemSelectForAction.isEquip)
        {

            if (main.weapon != null)
            {
                b_weapon_item_click();
            }
            main.weapon = soItemSelectForAction.gameObject.GetComponent<WeaponItem>();
            changeSpriteButtonAction(main.weapon.numButtonSprite);
            weaponItem.ItemImage.sprite = soItemSelectForAction.icon;
            weaponItem.id = soItemSelectForAction.ID;
            if (!main.inventar.RemoveItem(soItemSelectForAction))
                hide_item_action_button();
            inventarShow();
            weaponItem.gameObject.GetComponent<Button>().enabled = true;
            main.weaponGO = main.CreatWeaponObject(soItemSelectForAction.gameObject,soItemSelectForAction.name);
        }
        else
        {
            main.isBuild.Value |= soItemSelectForAction.isBuild;
        }
        
    }

    /// <summary>
    /// Returns the equipped item by weaponItem.id, restores the hand sprite and attack icon 0, and
    /// destroys the weapon object.
    /// </summary>
    public void b_weapon_item_click()
    {
        VSound.Tap();
        main.weapon = null;
        changeSpriteButtonAction(0);
        weaponItem.ItemImage.sprite = spr_hand;
        main.inventar.AddDropItem(main.sceneObjectCollection.SoList[weaponItem.id]);
        inventarShow();
        weaponItem.gameObject.GetComponent<Button>().enabled = false;
        Destroy(main.weaponGO);
    }

    public void b_cancel_build()
    {
        VSound.Tap();
        main.isBuild.Value = false;
        main.builder.cancelBuild();
    }

    /// <summary>
    /// Builds, closes the inventory and removes one of the placed item.
    /// </summary>
    public void b_build()
    {
        main.builder.BuildObject();   
        b_inventarClose();
        if (!main.inventar.RemoveItem(main.builder.buildItem.so))
            hide_item_action_button();

    }

    public void b_attackOn()
    {
        // Started by name so that b_attackOff can stop it with StopCoroutine by the same name.
        StartCoroutine("crtAttackMelee");
    }

    public void b_attackOff()
    {
        StopCoroutine("crtAttackMelee");
    }

    /// <summary>
    /// Polls every 0.1 s while the attack button is held; it attacks only when the cooldown
    /// timeAttackCurrent is at or below zero, then resets it to timeAttack. Damage is applied only
    /// when MeleeAttack returns a target.
    /// </summary>
    IEnumerator crtAttackMelee()
    {
        while (true)
        {
            if(main.timeAttackCurrent <= 0)
            {
                main.player.handAttack();
                main.timeAttackCurrent = main.timeAttack;
                SceneObject so = main.MeleeAttack();
                if (so != null)
                {
                    main.getDamageToTarget(so.GetComponent<Attackable>());
                }

            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void b_jump() {
        // The jump sound plays only while the player is grounded.
        if (main.player.rfps.Grounded) {
            VSound.Play("jump");
        }
    }
    public void b_menu_pause() {
        VSound.Tap();
        // Progress is saved before leaving for the menu.
        main.SaveProgress(false, true);
        Application.LoadLevel("Menu");
        Ads.Instance.ShowAd();
    }
    public void b_menu_lose() {
        VSound.Tap();
        Application.LoadLevel("Menu");
    }
    public void b_restart() {
        VSound.Tap();
        Application.LoadLevel("Game");
    }
    public void add_bonus_ads(string name)
    {
        // The && evaluates ShowRewAd only for a matching name. The bonus is clamped to 100, so 80
        // food plus 40 gives 100.
        if (name == "hp" && Ads.Instance.ShowRewAd())
            main.hp.Value = Mathf.Clamp(35f + main.hp.Value, 0f, 100f);

        if (name == "food" && Ads.Instance.ShowRewAd())
            main.food.Value = Mathf.Clamp(40f + main.food.Value, 0f, 100f);
    }

    public void changeSpriteButtonAction(int num)
    {
        // Index 0 is the bare-hand icon that unequipping restores.
        b_attackImage.sprite = attackIconList[num];
    }
}
