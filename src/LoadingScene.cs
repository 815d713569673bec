/*
 * Loads scene 1 asynchronously with activation held back while a slider and percent label advance
 * one percent per frame. Sprite atlases are requested once the scene load has started. Reaching
 * 20% starts analytics and reaching 60% initialises the SDK. The new scene is activated only after
 * the bar reaches 100.
 */
using CommonWorkFlow;
using GameAnalyticsSDK;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    private float percentage;
    public Slider mySlider;
    private Text sliderTex;
    public Image Image;
    public Image Logo2;
    public AnimationCurve m_LerpCurve;
    private float loadingSpeed = 1;
    public SDKSupervisorDemo _SDk;
    public GameAnalytics _GA;
    void Awake()
    {
        // Requires a child named Persent under the slider with a Text component.
        sliderTex = mySlider.transform.Find("Persent").GetComponent<Text>();
    }
    private void Start()
    {
        LoadButton();
    }

    void LoadButton()
    {
        StartCoroutine(StartLoading());
    }

    IEnumerator StartLoading()
    {
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = SceneManager.LoadSceneAsync(1);
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/MenuUIPacker");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/HairCutMainPack");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/peopleHairStyle");
        PPTextureManage.getInstance().LoadAtlasSprite("TexturesOnLoad/MultipleMode");

        // With activation off, Unity holds progress at 0.9, which is why the first loop waits for
        // 0.9 rather than 1.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {

            toProgress = (int)(op.progress * 100);
            // The display rises one percent per frame toward the real progress, so the full bar
            // takes at least 100 frames.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }

    void SetLoadingPercentage(float displayProgress)
    {
        mySlider.value = displayProgress * 0.01f;
        sliderTex.text = displayProgress + "%";
        // Values arrive as whole steps of one, so 20 and 60 are each hit exactly once per load.
        if (displayProgress == 20)
        {
            _GA.CustomAwake();
        }
        if (displayProgress == 60)
        {
            _SDk.InitSDKDemoInLoadingScreen();
        }
    }

}
