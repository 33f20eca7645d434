/*
 * Boots the game: one MonoBehaviour records itself as the static instance, sets frame rate and
 * screen rotation, loads saved data, then additively loads the loading screen followed by a fixed
 * list of scenes while feeding a progress bar. Start runs as a coroutine, so each step waits for
 * the one before it. Once every scene is in, platform plugins are initialised and StartDone fires
 * onStartDone, dismisses the loading screen and unloads unused assets.
 */
using System.Collections;
using UnityEngine;
using System;

public class Main : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; if more than one Main wakes, the last one overwrites it.
	/// </summary>
	static Main _instance;

	public static Main instance { 	get { return _instance; }	}

	/// <summary>
	/// Invoked once from StartDone, after every scene has loaded and before the loading screen is
	/// dismissed.
	/// </summary>
	public static Action onStartDone;

	void Awake() {
        _instance = this;
        
        if(LiveOrTest.isTest) {
            gameObject.CreateChildAndAddComponent<Logs>();
        }
    }

	IEnumerator Start() {

        UnityEngine.Random.seed = DateTime.Now.Millisecond;

        int targetFrameRate = DeviceSpecific.fps30 ? 30 : 60;
        Application.targetFrameRate = targetFrameRate;
		Application.backgroundLoadingPriority = ThreadPriority.High;

		Screen.orientation = ScreenOrientation.AutoRotation;

		// Only the two portrait orientations are enabled, so auto-rotation flips between upright
		// and upside-down portrait.
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;

        NativeMessageHandler.onMessage += OnNativeMessage;


        yield return null;

		// Saved data is loaded before any of the listed scenes start loading.
		PersistentData.instance.Load();

        InputLayer dontDestroyLayer = InputLayer.UI;
		MyInput.instance.PushInputLayer(dontDestroyLayer);

        yield return null;

        yield return StartCoroutine(LoadScenesCR());

        if(LiveOrTest.isTest) {
           LoadLevelAdditive("DevMenu");
        }

        EtceteraAndroid.hideProgressDialog();
        FacebookAndroid.init(true);
        SocialGamingManager.system.Init();

        StartCoroutine(StartDone());
	}

    /// <summary>
    /// Runs after LoadScenesCR has finished, so listeners see every scene already loaded.
    /// </summary>
    IEnumerator StartDone() {
        if(onStartDone != null) {
            onStartDone();
        }

        yield return new WaitForSeconds(0.5f);
        Loading.Finished();

        yield return null;
        yield return StartCoroutine(Toolbox.Coroutines.UnloadUnusedAssets());

        if(PersistentData.lifetime.games == 0) {

        }
    }

	void OnApplicationPause() {

	}
    
    IEnumerator LoadScenesCR() {
        yield return StartCoroutine(LoadLevelAdditiveAsyncCR("Loading"));
        Loading.instance.Show();

        yield return null;

        Boot.Finished();

        string[] scenes = new string[] { "PlayerMeshPool", "PickupPool", "Cars", "Audio", "Chunks", "Game", "UI" };
      

        int numScenes = scenes.Length;

        float totalProgress = 0.0f;
        // One extra step is left over: with seven scenes each gets 1/8 = 0.125, so the bar stands
        // at 0.875 when the last scene finishes.
        float progressStep = 1.0f / (numScenes + 1);

        for(int i=0; i<numScenes; ++i) {
            string scene = scenes[i];

            yield return StartCoroutine(
                LoadLevelAdditiveAsyncCR(scene,
                (t) => {
                    // The lambda reads totalProgress when called, so it sees the value for the
                    // current scene; the third scene at t = 0.5 gives 0.25 + 0.0625 = 0.3125. Zero
                    // readings are skipped.
                    if(t > 0.0f) {
                        float progress = totalProgress + (t * progressStep);
                        Loading.instance.SetProgress(progress);
                    }
                }));

            totalProgress += progressStep;
        }
    }

    void LoadLevelAdditive(string scene) {
        Application.LoadLevelAdditive(scene);
    }

    IEnumerator LoadLevelAdditiveCR(string scene) {
        LoadLevelAdditive(scene);

        yield return null;
        yield return null;
    }

    IEnumerator LoadLevelAdditiveAsyncCR(string scene, Action<float> progressAction = null) {
        Debug.Log("Begin Load Async " + scene);
        float t1 = Time.time;
        Toolbox.SceneLoad.BeginAsyncLoad(scene);

        // One frame passes before isLoading is polled, and progress is reported after each further
        // frame until loading ends.
        yield return null;

        while(Toolbox.SceneLoad.isLoading) {
            yield return null;
            float progress = Toolbox.SceneLoad.progress;

            if(progressAction != null) {
                progressAction(progress);
            }
        }

        // The logged duration is taken here, so it excludes the extra frame waited below.
        float t2 = Time.time;
        yield return null;
        string outstring = string.Format("Loaded \"{0}\" in {1:0.0}s", scene, t2 - t1);
        Debug.Log(outstring);
    }

    private void OnNativeMessage(string message)
    {
    }
}
