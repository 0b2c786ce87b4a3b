using UnityEngine;
using UniRx;

/// <summary>
/// Build mode: a preview of the selected item stands in front of the player until it is built or
/// cancelled.
/// </summary>
public class Builder : MonoBehaviour {

    [System.Serializable]
    public class BuildItem {
        public SceneObject so;
    }

    public BuildItem buildItem = new BuildItem();
    public Vector3 buildOffset = new Vector3(0, 0, 2);
    private GameObject preview;

    void Start() {
        MainController main = MainController.Instance;
        main.isBuild.Where(b => b).Subscribe(_ => {
            buildItem.so = main.ui.soItemSelectForAction;
            preview = Instantiate(buildItem.so.gameObject);
            preview.name = "preview";
            preview.transform.parent = main.player.hand;
            preview.transform.position = main.player.transform.position + buildOffset;
        }).AddTo(this);
    }

    public void BuildObject() {
        GameObject go = Instantiate(buildItem.so.gameObject);
        go.transform.position = preview.transform.position;
        Destroy(preview);
        MainController.Instance.isBuild.Value = false;
    }

    public void cancelBuild() {
        Destroy(preview);
    }
}
