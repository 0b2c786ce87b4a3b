using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

/// <summary>
/// The Game scene's start: holds the player's state, loads and saves progress, picks the object in
/// reach and deals the player's damage.
/// </summary>
public class MainController : MonoBehaviour {
    public static MainController Instance;

    public ReactiveProperty<float> hp = new ReactiveProperty<float>(100f);
    public ReactiveProperty<float> food = new ReactiveProperty<float>(100f);
    public ReactiveProperty<float> xp = new ReactiveProperty<float>(0f);
    public ReactiveProperty<int> level = new ReactiveProperty<int>(1);
    public ReactiveProperty<bool> isAction = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> isBuild = new ReactiveProperty<bool>(false);
    public ReactiveProperty<float> timeShowIndicator = new ReactiveProperty<float>(0f);
    /// <summary>
    /// The xp needed to leave each level, indexed by level.
    /// </summary>
    public List<float> xpLevelUpList;

    public SceneObject SelectedSceenObject;
    public Craft craft;
    public SceneObjectCollection sceneObjectCollection;
    public Inventar inventar;
    public Builder builder;
    public Player player;
    public UIController ui;
    public DropInfo dropInfo;
    public WeaponItem weapon;
    public GameObject weaponGO;

    public float timeAttack = 0.5f;
    public float timeAttackCurrent;
    public float reach = 2.5f;
    public float handDamage = 5f;
    public float indicatorTime = 2f;
    /// <summary>
    /// Every hungerTime seconds food falls by one, and while food is empty so does hp.
    /// </summary>
    public float hungerTime = 3f;
    private float hungerTimeCurrent;

    void Awake() {
        Instance = this;
        hp.Value = PlayerPrefs.GetFloat("hp", 100f);
        food.Value = PlayerPrefs.GetFloat("food", 100f);
        xp.Value = PlayerPrefs.GetFloat("xp", 0f);
        level.Value = PlayerPrefs.GetInt("level", 1);
        foreach (string item in PlayerPrefs.GetString("inventar").Split(';')) {
            string[] pair = item.Split(':');
            if (pair.Length == 2)
                inventar.AddDropItem(int.Parse(pair[0]), int.Parse(pair[1]));
        }
        ui.Init();
    }

    void Update() {
        hungerTimeCurrent += Time.deltaTime;
        if (hungerTimeCurrent >= hungerTime) {
            hungerTimeCurrent = 0;
            food.Value = Mathf.Max(food.Value - 1f, 0f);
            if (food.Value <= 0)
                hp.Value = Mathf.Max(hp.Value - 1f, 0f);
        }
        timeAttackCurrent -= Time.deltaTime;
        // The indicator's time runs once the attack in progress is over.
        if (timeShowIndicator.Value > 0 && timeAttackCurrent <= 0)
            timeShowIndicator.Value = Mathf.Max(timeShowIndicator.Value - Time.deltaTime, 0f);

        // The nearest object of the world in reach; what the player holds is not part of it.
        SceneObject nearest = null;
        float distance = reach;
        foreach (SceneObject so in FindObjectsOfType<SceneObject>()) {
            float d = Vector3.Distance(so.transform.position, player.transform.position);
            if (d <= distance && !so.transform.IsChildOf(player.transform)) {
                nearest = so;
                distance = d;
            }
        }
        SelectedSceenObject = nearest;
        isAction.Value = !isBuild.Value && nearest != null
            && (nearest.GetComponent<PickupObject>() != null || nearest.GetComponent<LootAddObject>() != null || nearest.ID == 83);
    }

    public void Lose() {
        ui.lose.SetActive(true);
    }

    /// <summary>
    /// Writes hp, food, xp, level and the inventory, with an equipped weapon counted in it; neither
    /// flag changes what is written.
    /// </summary>
    public void SaveProgress(bool flag1, bool flag2) {
        PlayerPrefs.SetFloat("hp", hp.Value);
        PlayerPrefs.SetFloat("food", food.Value);
        PlayerPrefs.SetFloat("xp", xp.Value);
        PlayerPrefs.SetInt("level", level.Value);
        Dictionary<int, int> items = new Dictionary<int, int>(inventar.inventarDictionary);
        if (weapon != null) {
            int id = weapon.GetComponent<SceneObject>().ID;
            items[id] = (items.ContainsKey(id) ? items[id] : 0) + 1;
        }
        PlayerPrefs.SetString("inventar", string.Join(";", items.Select(i => i.Key + ":" + i.Value)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A copy of the item, held in the player's hand.
    /// </summary>
    public GameObject CreatWeaponObject(GameObject prefab, string name) {
        GameObject go = Instantiate(prefab);
        go.name = name;
        go.transform.parent = player.hand;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// The selected object when it can be attacked; it is always in reach.
    /// </summary>
    public SceneObject MeleeAttack() {
        if (SelectedSceenObject != null && SelectedSceenObject.GetComponent<Attackable>() != null)
            return SelectedSceenObject;
        return null;
    }

    public void getDamageToTarget(Attackable target) {
        SceneObject so = target.GetComponent<SceneObject>();
        float damage = handDamage;
        if (weapon != null) {
            damage = weapon.damageDefault;
            foreach (WeaponItem.Damage d in weapon.damageList) {
                if (d.type == so.type)
                    damage = d.damage;
            }
        }
        target.TakeDamage(damage);
        timeShowIndicator.Value = indicatorTime;
        ui.isShowIndicator = true;
        ui.change_indicator(so.icon, so.name, target.GetCurrentHP(), target.GetMaxHP());
    }
}
