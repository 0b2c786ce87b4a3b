/*
 * Builds each scene's objects directly in code. Register gives Engine one builder method per scene
 * name. Each builder creates GameObjects through the small helpers Go, Img, Txt, Btn and Panel,
 * wires button clicks to the scripts' handler methods, and stores the created components in the
 * scripts' public fields. Game first makes the item objects and passes them to Engine.Prefab, then
 * builds the recipes, the player, the world objects, the HUD and five panels, deactivating each
 * panel once it is filled. Item IDs must follow the order in which the items enter
 * SceneObjectCollection.SoList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Builds the scenes "Menu" and "Game" in code, with the objects the scripts' fields reference, as a
/// scene file would. Sprites are blank placeholders known by their names.
/// </summary>
public static class Scenes {
	public static void Register() {
		// These names are what Engine.Load takes, as Program does with "Menu" at startup.
		Engine.Register("Menu", Menu);
		Engine.Register("Game", Game);
	}

	/// <summary>
	/// Every other helper builds on this one; with parent null the object stays at the scene root,
	/// which is how Row and CraftSlot make their prefab sources.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each call makes a new Sprite, so two sprites with the same name are distinct objects that
	/// only their names tell apart.
	/// </summary>
	static Sprite Spr(string name) => new Sprite { name = name };

	/// <summary>
	/// fill becomes fillAmount, so the images made with 0 here, the music info panel and the load
	/// progress bar, start empty.
	/// </summary>
	static Image Img(string name, Transform parent, string sprite = null, float fill = 1) {
		var image = Go(name, parent).AddComponent<Image>();
		image.sprite = sprite == null ? null : Spr(sprite);
		image.fillAmount = fill;
		return image;
	}

	static Text Txt(string name, Transform parent, string text = "") {
		var t = Go(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Every button is an Image with the "button" sprite plus a Button whose onClick calls click; a
	/// label, when given, is a child Text named Label.
	/// </summary>
	static Button Btn(string name, Transform parent, Action click, string label = null) {
		var button = Img(name, parent, "button").gameObject.AddComponent<Button>();
		button.onClick.AddListener(click);
		if (label != null) Txt("Label", button.transform, label);
		return button;
	}

	static GameObject Panel(string name, Transform parent) => Img(name, parent, "panel").gameObject;

	/// <summary>
	/// Only the logo and the Play button go into goListForScaleInOut. The music credits panel
	/// starts with fill 0 and its text fully transparent, and the Loading group starts inactive
	/// with alpha 0 and an empty bar.
	/// </summary>
	static void Menu() {
		var canvas = Go("Canvas").transform;
		var ui = canvas.gameObject.AddComponent<UImenu>();
		ui.goListForScaleInOut.Add(Img("Logo", canvas, "logo").gameObject);
		ui.goListForScaleInOut.Add(Btn("Play", canvas, ui.b_play, "Play").gameObject);
		ui.b_musicInfo = Btn("MusicInfo", canvas, ui.b_showHideMusicInfo, "Music");
		ui.musicInfoImage = Img("MusicInfoPanel", canvas, "panel", 0);
		ui.musicInfoText = Txt("MusicInfoText", ui.musicInfoImage.transform, "Music: placeholder credits");
		ui.musicInfoText.color = new Color(1, 1, 1, 0);
		Btn("Reset", canvas, ui.b_ResetGames, "Reset games");
		Btn("RateIt", canvas, ui.b_RateIt, "Rate it");
		Btn("MoreGames", canvas, ui.b_MoreGames, "More games");
		var load = Go("Loading", canvas, false);
		ui.LoadCanvasGroup = load.AddComponent<CanvasGroup>();
		ui.LoadCanvasGroup.alpha = 0;
		ui.sliderLoadProgress = Img("LoadProgress", load.transform, "bar", 0);
		// This VEsc gets no panel list, scene name or pause object, unlike the one Game sets up.
		Go("Esc").AddComponent<VEsc>();
	}

	/// <summary>
	/// Every item prefab and world object is made here; its icon is a sprite named after the
	/// object, and its type defaults to Item.
	/// </summary>
	static SceneObject Item(string name, int id, SceneObject.Type type = SceneObject.Type.Item) {
		var so = Go(name).AddComponent<SceneObject>();
		so.ID = id;
		so.icon = Spr(name);
		so.type = type;
		return so;
	}

	/// <summary>
	/// Each (item, count) pair becomes one DropInfo.Drop. Attackable hands all of them to the
	/// inventory when its target dies, while a box gives them up one row at a time through
	/// ItemInventar.
	/// </summary>
	static void Drops(GameObject go, params (SceneObject so, int count)[] drops) {
		var info = go.AddComponent<DropInfo>();
		foreach (var (so, count) in drops) info.dropList.Add(new DropInfo.Drop { so = so, count = count });
	}

	/// <summary>
	/// tab is the index of the craft tab that lists the recipe; each (item, count) pair becomes one
	/// Com of the recipe.
	/// </summary>
	static Craft.CraftInstruction Recipe(int tab, SceneObject result, params (SceneObject so, int count)[] coms) {
		var recipe = new Craft.CraftInstruction { type = tab, soCraft = result, comList = new List<Craft.Com>() };
		foreach (var (so, count) in coms) recipe.comList.Add(new Craft.Com { soCom = so, count = count });
		return recipe;
	}

	/// <summary>
	/// A list row prefab: the root Image doubles as the ItemInventar's ItemImage and gets a Count
	/// text child. A null click leaves the row without any Button.
	/// </summary>
	static GameObject Row(string name, Func<ItemInventar, Action> click) {
		var image = Img(name, null);
		var item = image.gameObject.AddComponent<ItemInventar>();
		item.ItemImage = image;
		item.CountText = Txt("Count", image.transform);
		// The listener is bound to the row's own ItemInventar, so each copy calls its own.
		if (click != null) image.gameObject.AddComponent<Button>().onClick.AddListener(click(item));
		return Engine.Prefab(image.gameObject);
	}

	static ItemCraft CraftSlot(string name, Transform parent) {
		var slot = Img(name, parent, "slot").gameObject.AddComponent<ItemCraft>();
		slot.backImage = slot.GetComponent<Image>();
		slot.icon = Img("Icon", slot.transform);
		// ItemCraft's name field is a Text that hides the object's name, so this sets the label
		// component and leaves the GameObject still named as passed to Img.
		slot.name = Txt("Name", slot.transform);
		return slot;
	}

	static void Game() {
		// The world: item prefabs, their recipes, the player and what lies around.
		var main = Go("Main");
		var mc = main.AddComponent<MainController>();
		mc.inventar = main.AddComponent<Inventar>();
		mc.craft = main.AddComponent<Craft>();
		mc.builder = main.AddComponent<Builder>();
		mc.sceneObjectCollection = main.AddComponent<SceneObjectCollection>();
		// Indexed by level: at level 1 the player needs 30 xp, at level 3 it needs 100, and the
		// last entry, 660, belongs to level 10.
		mc.xpLevelUpList.AddRange(new float[] { 0, 30, 60, 100, 150, 210, 280, 360, 450, 550, 660 });
		// IDs 0 to 4 must equal each item's position in SoList, because ItemInventar looks items
		// up with SoList[id]; the loop below adds them in exactly this order.
		var wood = Item("Wood", 0);
		var stone = Item("Stone", 1);
		var berry = Item("Berry", 2);
		berry.isFood = true;
		var food = berry.gameObject.AddComponent<Food>();
		food.hpAdd = 10;
		food.foodAdd = 20;
		var axe = Item("Axe", 3);
		axe.isEquip = true;
		var weapon = axe.gameObject.AddComponent<WeaponItem>();
		// An axe deals 50 to a Tree and 10 to anything else, against MainController's bare-hand 5.
		// The tree's default 100 hp in Attackable therefore falls in 2 axe hits or 20 hand hits.
		weapon.damageList.Add(new WeaponItem.Damage { type = SceneObject.Type.Tree, damage = 50 });
		weapon.damageDefault = 10;
		// Index 1 of attackIconList, set below, is the "axe" sprite.
		weapon.numButtonSprite = 1;
		var campfire = Item("Campfire", 4);
		campfire.isBuild = true;
		foreach (var so in new[] { wood, stone, berry, axe, campfire }) {
			mc.sceneObjectCollection.SoList.Add(so);
			Engine.Prefab(so.gameObject);
		}
		// The axe costs 2 wood and 1 stone on tab 0, and the campfire costs 3 wood and 2 stone on
		// tab 1, matching the Tools and Buildings tabs built below.
		mc.craft.craftList.Add(Recipe(0, axe, (wood, 2), (stone, 1)));
		mc.craft.craftList.Add(Recipe(1, campfire, (wood, 3), (stone, 2)));

		var player = Go("Player");
		mc.player = player.AddComponent<Player>();
		mc.player.rfps = player.AddComponent<RigidbodyFirstPersonController>();
		// The hand carries the Animator that Player.handAttack triggers. Builder and
		// CreatWeaponObject parent the preview and the weapon to it, and MainController skips
		// anything under the player when it picks the nearest object.
		mc.player.hand = Go("Hand", player.transform).transform;
		mc.player.hand.gameObject.AddComponent<Animator>();
		mc.player.hand.localPosition = new Vector3(0.5f, 1, 0.5f);

		// The branch shares Wood's ID 0; since Inventar counts by ID, picking it up adds one Wood.
		var branch = Item("Branch", 0);
		branch.gameObject.AddComponent<PickupObject>();
		// Each world object stands 4 units from the origin, beyond MainController's reach of 2.5,
		// so none is selected while the player stands at the origin.
		branch.transform.position = new Vector3(0, 0, 4);
		// At 0 hp the tree gives 3 wood through its DropInfo.
		var tree = Item("Tree", 20, SceneObject.Type.Tree);
		tree.gameObject.AddComponent<Attackable>();
		Drops(tree.gameObject, (wood, 3));
		tree.transform.position = new Vector3(4, 0, 0);
		var box = Item("Box", 21);
		box.gameObject.AddComponent<LootAddObject>();
		Drops(box.gameObject, (stone, 2), (berry, 2));
		box.transform.position = new Vector3(-4, 0, 0);
		// ID 83 alone makes MainController offer the action button here, with no component needed.
		Item("SavePoint", 83).transform.position = new Vector3(0, 0, -4);

		// The HUD.
		var canvas = Go("Canvas").transform;
		var ui = mc.ui = canvas.gameObject.AddComponent<UIController>();
		ui.hp_image = Img("Hp", canvas, "hp");
		ui.hp_text = Txt("HpText", canvas);
		ui.food_image = Img("Food", canvas, "food");
		ui.food_text = Txt("FoodText", canvas);
		ui.xp_image = Img("Xp", canvas, "xp");
		ui.xp_text = Txt("XpText", canvas);
		ui.xp_indicator_text = Txt("Level", canvas);
		ui.hpDamageImage = Img("DamageFlash", canvas, "red");
		// The red damage flash starts fully transparent, and so does the indicator group below.
		ui.hpDamageImage.color = new Color(1, 1, 1, 0);
		var indicator = Go("Indicator", canvas);
		ui.indicatorCanvasGroup = indicator.AddComponent<CanvasGroup>();
		ui.indicatorCanvasGroup.alpha = 0;
		ui.indicatorImage = Img("IndicatorHp", indicator.transform, "bar");
		ui.iconIndicatorImage = Img("IndicatorIcon", indicator.transform);
		ui.indicatorText = Txt("IndicatorName", indicator.transform);
		main.AddComponent<MessageQueue>().messageText = Txt("Message", canvas);

		ui.spr_hand = Spr("hand");
		ui.attackIconList.AddRange(new[] { Spr("fist"), Spr("axe") });
		// Index 0 is the take icon and index 1 the save icon; in attackIconList, index 0 is the
		// fist and index 1 the axe.
		ui.actionIconList.AddRange(new[] { Spr("take"), Spr("save") });
		var action = Btn("Action", canvas, ui.b_ActionLoot);
		ui.goActionButton = action.gameObject;
		ui.b_actionImage = action.GetComponent<Image>();
		ui.b_attackImage = Img("Attack", canvas, "fist");
		// Attack works on press and release rather than on a click: EventTrigger's down and up
		// call b_attackOn and b_attackOff.
		var attack = ui.b_attackImage.gameObject.AddComponent<EventTrigger>();
		attack.down.AddListener(ui.b_attackOn);
		attack.up.AddListener(ui.b_attackOff);
		var jump = Btn("Jump", canvas, ui.b_jump);
		var bag = Btn("Bag", canvas, ui.b_inventarOpen);
		ui.buttonRukzakTransform = (RectTransform)bag.transform;
		bag.transform.localPosition = new Vector3(900, 500);
		var craftOpen = Btn("CraftOpen", canvas, ui.b_craftOpen);
		var bonusHp = Btn("BonusHp", canvas, () => ui.add_bonus_ads("hp"), "+hp");
		var bonusFood = Btn("BonusFood", canvas, () => ui.add_bonus_ads("food"), "+food");
		ui.hideToBuildObject.AddRange(new[] { ui.b_attackImage.gameObject, jump.gameObject, bag.gameObject, craftOpen.gameObject, bonusHp.gameObject, bonusFood.gameObject });
		ui.bgo_build = Btn("Build", canvas, ui.b_build, "Build").gameObject;
		ui.bgo_cancel = Btn("Cancel", canvas, ui.b_cancel_build, "Cancel").gameObject;

		var joystick = Img("Joystick", canvas).gameObject.AddComponent<VJoystick>();
		joystick.BackStick = Img("BackStick", joystick.transform, "stick back").gameObject;
		joystick.Stick = Img("Stick", joystick.BackStick.transform, "stick").gameObject;
		joystick.IsReturnMove = true;

		// The panels, closed at the start.
		ui.lose = Panel("Lose", canvas);
		Txt("Title", ui.lose.transform, "You lose");
		Btn("Menu", ui.lose.transform, ui.b_menu_lose, "Menu");
		Btn("Restart", ui.lose.transform, ui.b_restart, "Restart");
		ui.lose.SetActive(false);

		ui.goInventar = Panel("Inventory", canvas);
		ui.InventarRectPath = (RectTransform)Go("Rows", ui.goInventar.transform).transform;
		// Inventory rows call b_item_click on their own copy.
		ui.ItemPrefab = Row("item", item => item.b_item_click);
		ui.bgo_selectAction = Btn("ItemAction", ui.goInventar.transform, ui.b_action_select_item, "").gameObject;
		// The item action button starts hidden twice over: alpha 0 on its CanvasGroup and
		// inactive.
		ui.bgo_selectAction.AddComponent<CanvasGroup>().alpha = 0;
		ui.bgo_selectAction.SetActive(false);
		var weaponSlot = Btn("WeaponSlot", ui.goInventar.transform, ui.b_weapon_item_click);
		// With its Button disabled, the slot still shows the hand sprite but ignores clicks until
		// something enables the Button again.
		weaponSlot.enabled = false;
		ui.weaponItem = weaponSlot.gameObject.AddComponent<ItemInventar>();
		ui.weaponItem.ItemImage = weaponSlot.GetComponent<Image>();
		ui.weaponItem.ItemImage.sprite = ui.spr_hand;
		ui.weaponItem.CountText = Txt("Count", weaponSlot.transform);
		Btn("Close", ui.goInventar.transform, ui.b_inventarClose, "Close");
		ui.goInventar.SetActive(false);

		ui.goLoot = Panel("Loot", canvas);
		ui.InventarLootRectPath = (RectTransform)Go("Mine", ui.goLoot.transform).transform;
		ui.BoxLootRectPath = (RectTransform)Go("InBox", ui.goLoot.transform).transform;
		// Rows on the player's side of the loot panel get no Button and cannot be clicked; only
		// box rows move items.
		ui.ItemInventarLootPrefab = Row("itemInvent", null);
		ui.ItemBoxLootPrefab = Row("itemBox", item => item.b_box_item_click);
		Btn("Close", ui.goLoot.transform, ui.b_lootClose, "Close");
		ui.goLoot.SetActive(false);

		ui.goCraft = Panel("Craft", canvas);
		ui.sButtonLight = Spr("light");
		ui.sButtonDark = Spr("dark");
		for (int i = 0; i < 2; i++) {
			// The copy is needed because all the lambdas would otherwise share the loop variable,
			// which is 2 after the loop, and both tabs would call b_tabClick(2).
			int tab = i;
			var b = Btn("Tab" + (i + 1), ui.goCraft.transform, () => ui.b_tabClick(tab), i == 0 ? "Tools" : "Buildings");
			// The first tab starts selected: its button is disabled and uses the light sprite, and
			// only its list, Recipes1, is active.
			b.enabled = i != 0;
			b.GetComponent<Image>().sprite = i == 0 ? ui.sButtonLight : ui.sButtonDark;
			ui.b_tabList.Add(b.gameObject);
			var list = Go("Recipes" + (i + 1), ui.goCraft.transform, i == 0);
			ui.tabList.Add(list);
			ui.rectTabList.Add((RectTransform)list.transform);
		}
		var prefab = CraftSlot("itemInstruction", null);
		prefab.gameObject.AddComponent<Button>().onClick.AddListener(prefab.b_click);
		ui.itemCraftPrefab = Engine.Prefab(prefab.gameObject);
		// Three component slots; the longest recipe here uses two.
		for (int i = 0; i < 3; i++) ui.itemComList.Add(CraftSlot("Com", ui.goCraft.transform));
		ui.iconCraft = Img("CraftIcon", ui.goCraft.transform);
		ui.textNameCraft = Txt("CraftName", ui.goCraft.transform);
		ui.b_craft = Btn("Make", ui.goCraft.transform, ui.b_craftButton, "Craft").gameObject;
		Btn("Close", ui.goCraft.transform, ui.b_craftClose, "Close");
		ui.goCraft.SetActive(false);

		var pause = Panel("Pause", canvas);
		Btn("Menu", pause.transform, ui.b_menu_pause, "Menu");
		pause.SetActive(false);

		var esc = Go("Esc").AddComponent<VEsc>();
		esc.gameObjectList.AddRange(new[] { ui.goInventar, ui.goCraft, ui.goLoot, pause });
		esc.nameSceneBack = "Menu";
		esc.pauseObj = pause;
	}
}
