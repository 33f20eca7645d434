/*
 * Fills the stats tab with the player's name, picture, multiplier and lifetime totals. Start
 * builds a version label, gives the picture its own material copy and subscribes to the profile
 * picture cache. Paint reads persistent data and writes each value into the labels; it runs on
 * every Show and again whenever a picture finishes caching while the tab is active. OnDestroy
 * removes the cache subscription so the static event keeps no reference to a destroyed tab.
 */
using UnityEngine;
using Toolbox;

public class StatsTab :UITab
{
    /// <summary>
    /// These are indices into rhs and decide which right-hand label gets which stat in Paint, so
    /// they must match the order of the labels in the scene. C and H are 7 and 6, which is not
    /// their declaration order.
    /// </summary>
    static readonly int MNC = 1;
    static readonly int TGP = 2;
    static readonly int TN = 3;
    static readonly int MS = 4;
    static readonly int DM = 5;
    static readonly int C = 7;
	static readonly int H = 6;
    static readonly int HS = 0;

    public SpriteMesh playerPic;
    public SpriteMeshGlyphExt playerName;

    public SpriteMeshGlyphExt underStar;
    public SpriteMeshGlyphExt multiplierLabel;
    public SpriteMeshGlyphExt numerator;
    public SpriteMeshGlyphExt denominator;

    public SpriteMeshGlyphExt[] lhs;
    public SpriteMeshGlyphExt[] rhs;
    public SpriteMeshGlyphExt versionText;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();


        string gameVersion = null;
        string binaryVersion = null;
        string dataVersion = null;

        gameVersion = "0.0";

        binaryVersion = "0000000000";
            
        if (DataDownload.instance != null && DataDownload.instance.isValid)
        {
            dataVersion = DataDownload.instance.GetVersion();
        }
        // Without valid downloaded data the data part falls back to ten zeros, giving for example
        // v0.0-0000000000-0000000000-L on a live build.
        if (dataVersion == null)
        {
            dataVersion = "0000000000";
        }
        UIHelper.SetText(versionText, string.Format("v{0}-{1}-{2}-{3}", gameVersion, binaryVersion, dataVersion, LiveOrTest.isLive ? "L" : "T"));

        // Copying the material means that assigning a profile texture later changes only this
        // picture, not every renderer that shares the original material.
        Material material = Instantiate(playerPic.meshRenderer.material) as Material;
        playerPic.meshRenderer.material = material;

        ProfilePictureCache.onCached += OnProfilePictureCached;
    }

    private void OnDestroy()
    {
        ProfilePictureCache.onCached -= OnProfilePictureCached;
    }

    public override void Show()
    {
        base.Show();
        Paint();
    }

    void Paint()
    {
        {
            ProfilePictureCache.CachedPicture cachedPicture = null;
            string name;
            // The name comes from the Facebook profile when it is valid. Both other branches use
            // the localized text for me, and only the Facebook branch looks up a picture.
            if (FacebookMe.instance.valid)
            {
                cachedPicture = ProfilePictureCache.instance.FindCachedPicture(FacebookMe.instance.meResult.id);
                name = FacebookMe.instance.meResult.name;
            }
            else if (SocialGamingManager.system.IsAvailable() && SocialGamingManager.system.IsAuthenticated())
            {
                name = Text.Get("me");
            }
            else
            {
                name = Text.Get("me");
            }
            // With no cached picture the previous texture stays in place; OnProfilePictureCached
            // repaints once a picture arrives.
            if (cachedPicture != null)
            {
                playerPic.meshRenderer.material.mainTexture = cachedPicture.texture;
            }

            int multiplierCurrent = Multiplier.instance.GetCurrent();
            int multiplierMax = Multiplier.instance.GetMax();
            UIHelper.SetText(playerName, name);
            UIHelper.SetText(underStar, string.Format("x{0}", multiplierCurrent));
            UIHelper.SetText(numerator, string.Format("x{0}", multiplierCurrent));
            UIHelper.SetText(denominator, string.Format("/{0}", multiplierMax));
        }

        UIHelper.SetText(rhs[HS], NumberHelper.Format(PersistentData.lifetime.maxScore));
        UIHelper.SetText(rhs[MNC], NumberHelper.Format(PersistentData.lifetime.maxNuts));
        UIHelper.SetText(rhs[TGP], NumberHelper.Format(PersistentData.lifetime.games));
        UIHelper.SetText(rhs[TN], NumberHelper.Format(PersistentData.lifetime.totalNuts));
        UIHelper.SetText(rhs[MS], NumberHelper.Format(PersistentData.missions.numSetsCompleted));
        UIHelper.SetText(rhs[DM], NumberHelper.Format(PersistentData.dailyChallenge.numCompleted));
        // Cars and drivers are shown as owned over available, for example 3/12.
        UIHelper.SetText(rhs[C], PlayerCarHelper.GetNumCarsOwned() + "/" + Garage.instance.GetNumCarsAvailable());
		UIHelper.SetText(rhs[H], PlayerCarHelper.GetNumDriversOwned() + "/" + Garage.instance.GetNumDriversAvailable());

    }

    void OnProfilePictureCached(bool success, ProfilePictureCache.CachedPicture cachedPicture)
    {
        // No work is done while the tab is hidden; Show repaints anyway and picks up the newly
        // cached picture.
        if (gameObject.activeInHierarchy)
        {
            Paint();
        }
    }
}
