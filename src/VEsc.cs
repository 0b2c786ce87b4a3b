/*
 * Treats the Escape key as a back button. It tracks which listed objects are active, closes the
 * one last added to the active list, and otherwise shows the pause object or loads the back scene.
 */
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using UniRx.Triggers;

public class VEsc : MonoBehaviour {
	
	public List<GameObject> gameObjectList;
	public List<GameObject> gameObjectListActive;
	public string nameSceneBack;
	public GameObject pauseObj;

	void Awake(){
		for(int i = 0; i < gameObjectList.Count; i++){
			// ii gives each lambda its own copy of the index instead of the shared loop variable.
			int ii = i;
			if(gameObjectList[i].activeSelf)
				gameObjectListActive.Add(gameObjectList[i]);

			gameObjectList[ii].OnEnableAsObservable().Subscribe(_ => {
				gameObjectListActive.Add(gameObjectList[ii]);
			});

			gameObjectList[ii].OnDisableAsObservable().Subscribe(_ => {
				gameObjectListActive.Remove(gameObjectList[ii]);
			});
		}
	}

	void closePopUp(){
		// Disabling fires that object's OnDisable subscription, which removes it from the active
		// list.
		gameObjectListActive[gameObjectListActive.Count-1].SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)){
			if(gameObjectListActive.Count == 0 && nameSceneBack != string.Empty){
				if(pauseObj != null) pauseObj.SetActive(true);
				else Application.LoadLevel(nameSceneBack);
			}
			else if(gameObjectListActive.Count > 0){
				closePopUp();
			}
			else if(nameSceneBack == string.Empty){
				print("Quit App");
			}
		}
	}
}
