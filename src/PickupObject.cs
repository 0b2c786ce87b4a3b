using UnityEngine;
using UniRx;

/// <summary>
/// An item lying in the world: once taken, it goes into the inventory and the object is gone.
/// </summary>
public class PickupObject : MonoBehaviour {
    public ReactiveProperty<bool> isTake = new ReactiveProperty<bool>(false);

    void Start() {
        isTake.Where(b => b).Subscribe(_ => {
            MainController.Instance.inventar.AddDropItem(GetComponent<SceneObject>());
            Destroy(gameObject);
        }).AddTo(this);
    }
}
