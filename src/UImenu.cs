/*
 * Runs the main menu: on start it resets the time scale and gives the listed objects an endless
 * pulse. Play fades in a loading overlay, then loads the Game scene asynchronously while a fill
 * bar tracks progress. The music info panel toggles with a fill and fade animation, and its button
 * is disabled until the animation ends. Reset deletes every saved PlayerPrefs key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UImenu : MonoBehaviour {
    public bool isShowMusicInfo = false;
    public Image musicInfoImage;
    public Text musicInfoText;
    public Button b_musicInfo;

    [Header("scaleInOut")]
    public List<GameObject> goListForScaleInOut;

    [Header("Load")]
    public Image sliderLoadProgress;
    public CanvasGroup LoadCanvasGroup;
    AsyncOperation asyncOperation;

    [Header("musicInfo")]
    public float speedAnimationMusicInfo = 0.2f;
    public float speedScale = 0.5f;
    public float sizeScale = 1.2f;


    private void Start()
    {
        // DOTween uses scaled time by default, so a zero time scale would freeze every tween on
        // this screen.
        Time.timeScale = 1;
        foreach (var go in goListForScaleInOut)
        {
            scaleInOut(go);
        }
    }

    public void b_play() {
        VSound.Tap();

        LoadCanvasGroup.gameObject.SetActive(true);
        LoadCanvasGroup.DOFade(1f,0.5f).OnComplete(()=> {
            // Loading starts only after the overlay has faded in fully.
            StartCoroutine(crt_Load());
        });
    }

    public void b_showHideMusicInfo()
    {
        VSound.Tap();
        isShowMusicInfo = !isShowMusicInfo;
        // Kept disabled until the fill tween completes, so a second tap cannot start a toggle
        // mid-animation.
        b_musicInfo.enabled = false;
        musicInfoImage.fillAmount = isShowMusicInfo? 0 : 1;
        // The zero-length fade snaps the text to its starting alpha before the real fade runs.
        musicInfoText.DOFade(isShowMusicInfo? 0 : 1, 0f);
        musicInfoText.DOFade(isShowMusicInfo? 1 : 0,speedAnimationMusicInfo);
        musicInfoImage.DOFillAmount(isShowMusicInfo ? 1 : 0, speedAnimationMusicInfo).OnComplete(()=> {
            b_musicInfo.enabled = true;
        });
    }

    public void scaleInOut(GameObject ob)
    {
        // Scales up to sizeScale and back over speedScale seconds each way, looping forever with
        // sine easing.
        ob.GetComponent<RectTransform>().DOScale(sizeScale, speedScale).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    public void b_ResetGames() {
        VSound.Tap();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void b_RateIt() {
        VSound.Tap();
    }

    public void b_MoreGames() {
        VSound.Tap();
    }

    IEnumerator crt_Load() {
        asyncOperation = SceneManager.LoadSceneAsync("Game");
        while (!asyncOperation.isDone) {
            // Updated every frame until the load reports done.
            sliderLoadProgress.fillAmount = asyncOperation.progress;
            yield return null;
        }
        asyncOperation.allowSceneActivation = true;
    }
}
