/*
 * A flat set of miscellaneous settings read as attributes of one XML element. They cover link
 * URLs, a store app id, ad placement types with their frequency counts, and flags and amounts for
 * ramped difficulty and social brag rewards. Init does nothing, so values are used exactly as
 * deserialized. An absent attribute leaves its field at the type default: null for strings, 0 for
 * ints, false for bools and zero for enums.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class ConfigData_Misc : ConfigData
{
	[XmlAttribute("privacyPolicyUrl")]
	public string privacyPolicyUrl;

	[XmlAttribute("creditsUrl")]
	public string creditsUrl;

	[XmlAttribute("supportUrl")]
	public string supportUrl;
	
	[XmlAttribute("facebookLinkUrl")]
	public string facebookLinkUrl;
	
	[XmlAttribute("twitterLinkUrl")]
	public string twitterLinkUrl;

	[XmlAttribute("iTunesAppId")]
	public string iTunesAppId;

	[XmlAttribute("adEmbargo")]
	public int adEmbargo;

	[XmlAttribute("adOnHome")]
	public Ads.AdType adOnHome;

	[XmlAttribute("adOnFirstResults")]
	public Ads.AdType adOnFirstResults;

	[XmlAttribute("adOnResults")]
	public Ads.AdType adOnResults;
	
	[XmlAttribute("adOnResultsFreq")]
	public int adOnResultsFreq;

	[XmlAttribute("adOnExitPitstop")]
	public Ads.AdType adOnExitPitstop;

	[XmlAttribute("adOnExitPitstopFreq")]
	public int adOnExitPitstopFreq;

	[XmlAttribute("rampDifficulty")]
	public bool rampDifficulty;
	
	[XmlAttribute("socialBragRewards")]
	public bool socialBragRewards;

	[XmlAttribute("socialBragNutReward")]
	public int socialBragNutReward;

	[XmlAttribute("socialBragSpannerReward")]
	public int socialBragSpannerReward;
	
	public override void Init()
	{
	}
}
