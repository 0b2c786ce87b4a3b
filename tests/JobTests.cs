using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job run as a user would, through the scenes the example builds.</summary>
public class JobTests {
	/// <summary>
	/// Receives everything written to Console, which is where the stub prints sounds, animator
	/// triggers and other events; assertions count substrings in it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Set by Game to the new Game scene's MainController.Instance; it stays null in tests that
	/// never leave the menu.
	/// </summary>
	MainController main;

	/// <summary>
	/// Runs once, before the first test, so every scene name used by Engine.Load is registered.
	/// </summary>
	static JobTests() => Scenes.Register();

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. DeleteAll clears
	/// only the in-memory prefs, and PlayerPrefs.txt is left as it was until something calls Save.
	/// The single frame sends Start to the menu's behaviours.
	/// </summary>
	public JobTests() {
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Engine.Load("Menu");
		Engine.Frame();
	}

	/// <summary>
	/// Each string is one host command, passed to Program.Exec in order.
	/// </summary>
	static void Run(params string[] lines) { foreach (var line in lines) Program.Exec(line); }
	/// <summary>
	/// Find gives null when no active object has that name, and the chained GetComponent then
	/// throws NullReferenceException, so use this only for objects the test expects to exist.
	/// </summary>
	static T Get<T>(string name, int n = 1) => Engine.Find(name, n).GetComponent<T>();
	/// <summary>
	/// Matches one whole Screen line after trimming, so indentation and a trailing '\r' are
	/// ignored, but every part must agree: for example "Hp [hp] fill 0.5" needs the name, the
	/// bracketed sprite and the fill, all from one object.
	/// </summary>
	static bool Shown(string line) => Engine.Screen().Split('\n').Any(l => l.Trim() == line);
	/// <summary>
	/// Maps an item name to its index in SoList and reads the inventory count under that index; an
	/// item with no entry counts 0.
	/// </summary>
	int Count(string id) => main.inventar.inventarDictionary.TryGetValue(main.sceneObjectCollection.SoList.FindIndex(so => so.name == id), out var c) ? c : 0;

	/// <summary>
	/// Loads the Game scene directly, skipping the menu. Items are added after Awake and OnEnable
	/// have run but before the frame that sends Start.
	/// </summary>
	void Game(params (int id, int count)[] items) {
		Engine.Load("Game");
		main = MainController.Instance;
		foreach (var (id, count) in items) main.inventar.AddDropItem(id, count);
		Engine.Frame();
	}

	/// <summary>
	/// The first frame at the origin gives each call the same starting point. The second frame runs
	/// with the player one unit along x from the named object, which must be active or Find returns
	/// null and this throws.
	/// </summary>
	void Near(string name) {
		main.player.transform.position = Vector3.zero;
		Engine.Frame();
		main.player.transform.position = Engine.Find(name).transform.position + new Vector3(1, 0);
		Engine.Frame();
	}

	/// <summary>
	/// Thirty frames of 0.05 s each cover 1.5 s. The logo's peak scale must fall between 1.15 and
	/// 1.2, and after the peak it must drop back below 1.05.
	/// </summary>
	[Fact]
	public void MenuStartScalesTheListedObjectsToAndFro() {
		var logo = Engine.Find("Logo").transform;
		var scales = Enumerable.Range(0, 30).Select(_ => { Engine.Frame(); return logo.localScale.x; }).ToList();
		Assert.InRange(scales.Max(), 1.15f, 1.2f);
		Assert.True(scales.Skip(scales.IndexOf(scales.Max())).Min() < 1.05f);
	}

	[Fact]
	public void PlayFadesInTheOverlayThenLoadsTheGameWithProgress() {
		var menu = Get<UImenu>("Canvas");
		var overlay = menu.LoadCanvasGroup;
		var fill = menu.sliderLoadProgress;
		Run("click Play");
		// Engine raises load progress by 0.3 a frame, capped at 0.9, and activates the scene on
		// the frame after reaching 0.9. The distinct non-zero fill values are therefore 0.3, 0.6
		// and 0.9, read from the menu's fill Image after its scene has been replaced.
		var progress = Enumerable.Range(0, 40).Select(_ => { Engine.Frame(); return fill.fillAmount; }).Where(f => f > 0).Distinct().ToList();
		Assert.Equal(1, overlay.alpha);
		Assert.Equal(new[] { 0.3f, 0.6f, 0.9f }, progress);
		Assert.NotNull(Engine.Find("Main"));
	}

	[Fact]
	public void MusicInfoTogglesWithTheButtonOffWhileItAnimates() {
		// The button must be off just after the click and back on within 0.3 s, which is six
		// frames.
		Run("click MusicInfo");
		Assert.False(Get<Button>("MusicInfo").enabled);
		Run("wait 0.3");
		Assert.True(Get<Button>("MusicInfo").enabled);
		Assert.True(Shown("MusicInfoPanel [panel]") && Shown("MusicInfoText \"Music: placeholder credits\""));
		Run("click MusicInfo", "wait 0.3");
		Assert.True(Shown("MusicInfoPanel [panel] fill 0"));
	}

	[Fact]
	public void ResetGamesDeletesTheSavedProgress() {
		// Saving first puts a line in PlayerPrefs.txt, so the empty file afterwards shows that
		// Reset both cleared and saved.
		PlayerPrefs.SetFloat("hp", 5);
		PlayerPrefs.Save();
		Run("click Reset");
		Assert.Equal(100, PlayerPrefs.GetFloat("hp", 100));
		Assert.Empty(File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void RateItAndMoreGamesPlayTheTap() {
		Run("click RateIt", "wait 0.3", "click MoreGames");
		// Splitting on the sound line and subtracting one counts its occurrences: here, one tap
		// for each of the two buttons.
		Assert.Equal(2, output.ToString().Split("sound: Button").Length - 1);
	}

	[Fact]
	public void HudShowsHpFoodAndXpWithHungerDamageFlashAndLevelUp() {
		Game();
		main.hp.Value = 50;
		Assert.True(Shown("HpText \"50/100\"") && Shown("Hp [hp] fill 0.5"));
		Run("wait 0.1");
		Assert.True(Get<Image>("DamageFlash").color.a > 0);
		// Three seconds is sixty frames, enough for the flash to have faded fully to zero alpha.
		Run("wait 3");
		Assert.Equal(0, Get<Image>("DamageFlash").color.a);
		Assert.True(Shown("FoodText \"99/100\""));
		main.xp.Value = 40;
		Assert.True(Shown("XpText \"10/60\"") && Shown("Level \"Level 2\""));
	}

	[Fact]
	public void HpAtZeroShowsTheLoseScreenWithRestartAndMenu() {
		Game();
		main.food.Value = 0;
		main.hp.Value = 1;
		// With food at zero and hp at 1, this wait must be long enough for the Lose screen to
		// appear.
		Run("wait 3");
		Assert.True(Engine.Find("Lose").activeSelf);
		Run("click Restart");
		// A different instance shows that Restart reloaded the Game scene rather than resetting
		// the old controller.
		Assert.NotSame(main, MainController.Instance);
		Assert.Null(Engine.Find("Lose"));
		MainController.Instance.hp.Value = 0;
		Run("click Menu");
		Assert.NotNull(Engine.Find("Logo"));
	}

	[Fact]
	public void InventoryOpensWithARowPerItemAndItsCount() {
		Game((0, 3), (1, 2));
		Run("click Bag");
		Assert.True(Shown("item [Wood]") && Shown("item [Stone]") && Shown("Count \"2\""));
		main.inventar.RemoveItem(1, 2);
		Run("click Close", "click Bag");
		// After both stones are removed, reopening the bag must leave a single row, not a stale
		// second one.
		Assert.Null(Engine.Find("item", 2));
		// One kind runs out and two are gained between refreshes: each new kind gets its row.
		main.inventar.RemoveItem(0, 3);
		main.inventar.AddDropItem(2, 1);
		main.inventar.AddDropItem(3, 1);
		Run("click Close", "click Bag");
		Assert.True(Shown("item [Berry]") && Shown("item [Axe]") && Engine.Find("item", 3) == null);
		Run("click Close");
		Assert.Null(Engine.Find("Inventory"));
	}

	[Fact]
	public void CraftTakesTheMaterialsAndGivesTheItemAndXp() {
		Game((0, 3), (1, 1));
		Run("click CraftOpen");
		Assert.True(Get<Button>("Make").enabled);
		Run("click Make");
		// Starting from 3 wood and 1 stone, making the item leaves 1 wood and no stone, so the
		// recipe costs 2 wood and 1 stone. That shortage is why Make and the instruction then show
		// as unavailable.
		Assert.Equal((1, 0, 1), (Count("Wood"), Count("Stone"), Count("Axe")));
		Assert.Equal(10, main.xp.Value);
		Assert.False(Get<Button>("Make").enabled);
		Assert.Equal(Color.red, Get<Image>("itemInstruction").color);
		Assert.Equal(Color.red, Get<ItemCraft>("Com").name.color);
		Assert.True(Shown("Message \"Add 10 exp\"") && Engine.Find("CraftIcon", 2) != null);
		// Messages and the extra craft icon last about two seconds; 2.1 s is 42 frames.
		Run("wait 2.1");
		Assert.Null(Engine.Find("CraftIcon", 2));
		Run("click Tab2");
		Assert.True(Engine.Find("Recipes2") != null && Engine.Find("Recipes1") == null && Get<Button>("Tab1").enabled);
		Run("click itemInstruction");
		Assert.True(Shown("CraftName \"Campfire\""));
		Run("click Close");
		Assert.False(main.ui.goCraft.activeSelf);
	}

	[Fact]
	public void ActionButtonPicksUpLootsAndSaves() {
		Game();
		// No Action button while the player is not near anything it can act on.
		Assert.Null(Engine.Find("Action"));
		Near("Branch");
		Run("click Action");
		Assert.Equal(1, Count("Wood"));
		Assert.Null(Engine.Find("Branch"));
		Near("Box");
		Run("click Action");
		Assert.True(Shown("itemBox [Stone]") && Shown("itemBox [Berry]"));
		Run("click itemBox");
		Assert.Equal(2, Count("Stone"));
		Assert.True(Shown("itemInvent [Stone]") && Engine.Find("itemBox", 2) == null);
		Run("click Close");
		Near("SavePoint");
		Assert.True(Shown("Action [save]"));
		Run("click Action");
		Assert.True(Shown("Message \"Game Save\""));
		// The saved string pairs each SoList index with its count: index 0, wood, has 1 and index
		// 1, stone, has 2, matching the counts asserted above.
		Assert.Equal("0:1;1:2", PlayerPrefs.GetString("inventar"));
		// The loot panel's inventory side likewise.
		main.inventar.RemoveItem(0, 1);
		main.inventar.AddDropItem(3, 1);
		main.inventar.AddDropItem(4, 1);
		Near("Box");
		Run("click Action");
		Assert.True(Shown("itemInvent [Axe]") && Shown("itemInvent [Campfire]"));
	}

	[Fact]
	public void ItemActionsEatEquipAndUnequip() {
		Game((2, 2), (3, 2));
		Run("click Bag", "click item 1");
		Assert.True(Shown("Label \"Eat\""));
		main.food.Value = 50;
		Run("click ItemAction");
		// Eating one berry took food from 50 to 70 and left one of the two berries.
		Assert.Equal((70f, 1), (main.food.Value, Count("Berry")));
		Run("click item 2");
		Assert.True(Shown("Label \"Equip\""));
		Run("click ItemAction", "click item 2", "click ItemAction");
		// The earlier axe came back when the second was equipped.
		Assert.Equal(1, Count("Axe"));
		Assert.True(Shown("WeaponSlot [Axe]") && Shown("Attack [axe]"));
		Assert.NotNull(Engine.Find("Axe"));
		Run("click WeaponSlot");
		Assert.Equal(2, Count("Axe"));
		Assert.True(Shown("WeaponSlot [hand] (button off)") && Engine.Find("Axe") == null && main.weapon == null);
	}

	[Fact]
	public void BuildModePlacesTheItemOrCancels() {
		Game((4, 2));
		Run("click Bag", "click item", "click ItemAction");
		Assert.True(Engine.Find("Build") != null && Engine.Find("Cancel") != null && Engine.Find("Bag") == null);
		Assert.True(Engine.Find("preview").transform.IsChildOf(main.player.transform));
		Run("click Build");
		// Two campfires in the inventory, one placed, leaves one.
		Assert.Equal(1, Count("Campfire"));
		Assert.True(Engine.Find("Campfire").transform.parent == null && Engine.Find("preview") == null);
		Assert.True(Engine.Find("Bag") != null && Engine.Find("Build") == null);
		Run("click Bag", "click item", "click ItemAction", "click Cancel");
		Assert.True(Engine.Find("preview") == null && !main.isBuild.Value);
	}

	[Fact]
	public void AttackDamagesByWeaponAndTypeAndDestroysWithDrops() {
		Game((3, 1));
		Run("click Bag", "click item", "click ItemAction", "click Close");
		Near("Tree");
		Run("down Attack");
		Assert.Equal(50, Get<Attackable>("Tree").hp);
		Assert.True(Shown("IndicatorName \"Tree\"") && Get<CanvasGroup>("Indicator").alpha > 0);
		// Holding the attack for 0.6 s with the axe must finish the tree off and drop three wood
		// into the inventory.
		Run("wait 0.6", "up Attack");
		Assert.Null(Engine.Find("Tree"));
		Assert.Equal(3, Count("Wood"));
		Assert.Contains("Hand animator: attack", output.ToString());
		Run("wait 1");
		Assert.Equal(0, Get<CanvasGroup>("Indicator").alpha);
	}

	[Fact]
	public void AttackWithoutWeaponDealsHandDamageAndNothingOutOfReach() {
		Game();
		Run("down Attack", "up Attack");
		Near("Tree");
		// The first attack, made away from the tree, must not touch it, so the single hand hit
		// leaves 95.
		Run("wait 0.5", "down Attack", "up Attack");
		Assert.Equal(95, Get<Attackable>("Tree").hp);
	}

	[Fact]
	public void JumpSoundsOnlyWhenGrounded() {
		Game();
		Run("click Jump");
		// Lifting the player off the ground plane at y 0 makes the second jump silent, so exactly
		// one jump sound is printed.
		main.player.transform.position = new Vector3(0, 1);
		Run("click Jump");
		Assert.Equal(1, output.ToString().Split("sound: jump").Length - 1);
	}

	[Fact]
	public void PauseToMenuSavesLoadsTheMenuAndShowsAnAd() {
		Game();
		main.hp.Value = 42;
		Run("key Escape");
		Assert.NotNull(Engine.Find("Pause"));
		Run("click Menu");
		// Reading hp back from PlayerPrefs shows that going to the menu from the pause screen
		// saved progress first.
		Assert.Equal(42, PlayerPrefs.GetFloat("hp"));
		Assert.NotNull(Engine.Find("Logo"));
		Assert.Contains("ad: an interstitial", output.ToString());
	}

	[Fact]
	public void RewardedBonusAddsHpAndFoodUpToAHundred() {
		Game();
		main.hp.Value = 50;
		main.food.Value = 80;
		Run("click BonusHp", "click BonusFood");
		// Food stops at 100 even though the bonus would take it higher.
		Assert.Equal((85f, 100f), (main.hp.Value, main.food.Value));
	}

	[Fact]
	public void MessagesShowInTurn() {
		Game();
		MessageQueue.Add(new Message("one"));
		MessageQueue.Add(new Message("two"));
		Run("wait 0.1");
		Assert.True(Shown("Message \"one\""));
		// Each message holds the line for about two seconds before the next replaces it, and the
		// line empties once the queue is done.
		Run("wait 2.1");
		Assert.True(Shown("Message \"two\""));
		Run("wait 2.1");
		Assert.True(Shown("Message \"\""));
	}

	[Fact]
	public void ProgressIsSavedWithTheWeaponAndLoaded() {
		Game((3, 1), (0, 4));
		Run("click Bag", "click item", "click ItemAction");
		main.hp.Value = 60;
		main.xp.Value = 40;
		main.SaveProgress(false, false);
		// Game does not clear PlayerPrefs, so the new scene loads what SaveProgress stored,
		// including the equipped axe, which comes back as an inventory count.
		Game();
		Assert.Equal((60f, 10f, 2), (main.hp.Value, main.xp.Value, main.level.Value));
		Assert.Equal((4, 1), (Count("Wood"), Count("Axe")));
	}

	[Fact]
	public void EscapeClosesTheNewestPopupThenPausesAndQuitsInTheMenu() {
		Game();
		// Each Escape closes only the newest popup: Craft first, then Inventory, then it opens
		// Pause, and the next Escape closes Pause.
		Run("click Bag", "click CraftOpen", "key Escape");
		Assert.True(Engine.Find("Craft") == null && Engine.Find("Inventory") != null);
		Run("key Escape", "key Escape");
		Assert.True(Engine.Find("Inventory") == null && Engine.Find("Pause") != null);
		Run("key Escape");
		Assert.Null(Engine.Find("Pause"));
		Engine.Load("Menu");
		Run("key Escape");
		Assert.Contains("Quit App", output.ToString());
	}

	[Fact]
	public void JoystickAndKeysMoveThePlayer() {
		Game();
		Run("hold W 0.5");
		// Ten frames of 0.05 s with W held at the stub controller's speed of 4 gives 10 × 0.05 × 4
		// = 2 along z.
		Assert.InRange(main.player.transform.position.z, 1.9f, 2.1f);
		Run("down Joystick 100 100", "drag Joystick 300 100", "wait 0.5");
		Assert.InRange(main.player.transform.position.x, 2.1f, 2.3f);
		// Released, the axes return to zero and the player stops.
		Run("up Joystick");
		var x = main.player.transform.position.x;
		Run("wait 0.5");
		Assert.Equal(x, main.player.transform.position.x);
	}

	[Fact]
	public void SoundsKeepMuteAndVolumeVaryAndCapAtTenVoices() {
		// VSound's settings are static and are written to PlayerPrefs, which the next assertion
		// reads back.
		VSound.mute = true;
		VSound.volume = 0.5f;
		VSound.Tap();
		Assert.DoesNotContain("sound: Button", output.ToString());
		Assert.Equal((1, 0.5f), (PlayerPrefs.GetInt("soundmute"), PlayerPrefs.GetFloat("soundvolume")));
		VSound.mute = false;
		// Resets the private static voice count, so sounds still counted from earlier tests do not
		// fill the cap before this test starts.
		typeof(VSound).GetField("voices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		for (int i = 0; i < 12; i++) VSound.Play("Craft");
		// Twelve plays in a row print only ten lines, each at the volume of 0.5 set above.
		Assert.Equal(10, output.ToString().Split("sound: Craft (volume 0.5)").Length - 1);
		Assert.Equal(2, VSound.NewRandom("swing").Length);
		// A clip with no numbered variants is found by its bare name.
		VSound.PlayRandom(VSound.NewRandom("jump"));
		Assert.Contains("sound: jump", output.ToString());
	}
}
