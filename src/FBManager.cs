using UnityEngine;
using System.Collections;


public class FBManager : MonoBehaviour
{
    [System.Serializable]
    public class Settings
    {
        public bool disabled = false;
        public bool babysitter = false;
        public Settings()
        {
        }
        public override string ToString()
        {
            return string.Format("[FBManager.Settings: {0} {1}]", disabled, babysitter);
        }
    }


    public static FBManager instance
    {
        get
        {
            return FBManager._instance;
        }
    }


    public static FBSystem system
    {
        get
        {
            return FBManager._system;
        }
    }


    private void Awake()
    {
        FBManager._instance = this;
    }


    private IEnumerator Start()
    {
        Settings choice = this.android;

#if UNITY_EDITOR
        UnityEngine.Object.Destroy(base.GetComponent<EditorFB>());
#endif

        if (choice.disabled)
        {
            FBManager._system = base.gameObject.AddComponent<DummyFB>();
        }
        else
        {
            FBManager._system = base.gameObject.AddComponent<AndroidFB>();
            FBManager._system.settings = choice;
        }

        FBManager.system.Init();

        yield return null;
    }


    public FBManager.Settings editor;
    public FBManager.Settings iOS;
    public FBManager.Settings android;
    public FBManager.Settings wp8;
    private static FBManager _instance;
    private static FBSystem _system;
}
