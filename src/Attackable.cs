using UnityEngine;

/// <summary>
/// A target; at 0 hp it gives the items of its DropInfo to the inventory and is destroyed.
/// </summary>
public class Attackable : MonoBehaviour, IDamagable {
    public float hp = 100f;
    public float maxHp = 100f;

    public void TakeDamage(float damage) {
        hp = Mathf.Max(hp - damage, 0f);
        if (hp > 0)
            return;
        foreach (DropInfo.Drop drop in GetComponent<DropInfo>().dropList) {
            MainController.Instance.inventar.AddDropItem(drop.so.ID, drop.count);
        }
        Destroy(gameObject);
    }

    public void TakeDamage(float damage, IDamagable sender) {
        TakeDamage(damage);
    }

    public float GetCurrentHP() {
        return hp;
    }

    public float GetMaxHP() {
        return maxHp;
    }
}
