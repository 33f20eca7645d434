using UnityEngine;


#if UNITY_EDITOR
public class EditorFB : CommonFB
{
    public EditorFB()
    {
    }

    public string accessToken;
    public bool isSessionValid = false;
    public bool isPublishAuthorised = false;
    public bool useAccessToken = true;
    public string[] sessionPermissions = new string[0];
    public bool logInResult = true;
    public bool authorisePublishingResult = true;
    public bool graphRequestResult = true;
    public bool postResult = true;
    public bool showDialogResult = true;
}
#endif
