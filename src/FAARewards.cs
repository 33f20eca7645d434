/*
 * Fetches the pending rewards for this device from a web service, then claims them one at a time.
 * Each step starts with a BroadcastMessage to FAAListener. On startRewardRetrieveByMacAddress it
 * requests retrieveURL with the device ID, and the Rewards list from the JSON reply replaces
 * rewardsToBeProcessed. Each processRewards message posts the first reward to awardURL, removes it
 * and raises onRewardGiven, and a successful award reply broadcasts processRewards again until the
 * queue is empty. Requests share one static handler slot, which PostToURLNoEncryption starts as a
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RestKit.Network;

// DOC NOTE: This should go on an inactive obj as we process rewards only for the currently viewed
// campaign -- an inactive campaign's rewards will be processed upon becomes-active.
public class FAARewards : MonoBehaviour
{
	public string retrieveURL;
	public string awardURL;
	private static FAARewards m_component = null;
	/// <summary>
	/// Shared by all instances; each entry is a parsed JSON object, later cast to
	/// Dictionary&lt;string, object&gt; and read by its fguid and rewardquantity keys.
	/// </summary>
	public static ArrayList rewardsToBeProcessed = new ArrayList();
	//-------------------------------------
	public enum FAARewardsMessage
	{
  		None,
  		startRewardRetrieveByMacAddress,
		getRewardsForNextMacAddress,
		processRewards,
		GenericError,
	}
    /// <summary>
    /// Starts with an empty delegate, so raising it needs no null check.
    /// </summary>
    public static event Action onRewardGiven = delegate{};
    /// <summary>
    /// This is set just before each request, so PostToURLNoEncryption runs the reply coroutine that
    /// matches it.
    /// </summary>
    public static rewardsRequestHandler _requestHandler;
    /// <summary>
    /// It is non-zero only while onRewardGiven runs, and gives listeners the quantity of the reward
    /// being granted.
    /// </summary>
    public static int numRewards = 0;
	
	public static FAARewards comp
	{
		get
		{
			return m_component;
		}
	}

		
	void Start ()
	{
			// comp stays null until this component's Start has run.
			m_component = this;
	}

	#region Events
	
	private void FAAListener (FAARewards.FAARewardsMessage mess)
	{
		switch (mess)
		{
			case FAARewards.FAARewardsMessage.startRewardRetrieveByMacAddress:
				PostGetRewards();
				break;

			case FAARewards.FAARewardsMessage.getRewardsForNextMacAddress:
				PostGetRewardsByNextMacAddress ();
				break;

			case FAARewards.FAARewardsMessage.processRewards:

				processRewards ();
				break;

		}
	}
	#endregion

	#region Events and Rewards Processing
	public void processRewards ()
	{
		numRewards = 0;
		if(rewardsToBeProcessed.Count > 0)
		{
			Dictionary<string,object> currentReward	= new Dictionary<string, object>();
			currentReward = (Dictionary<string,object> )rewardsToBeProcessed[0];

			string UDID = Toolbox.DeviceID.GetID ();
			// The claim is sent for the first queued reward, and the reward is granted locally
			// straight away rather than after the server replies.
			PostAwardReward (UDID, currentReward["fguid"].ToString(), Convert.ToInt32(currentReward["rewardquantity"]));
			
			rewardsToBeProcessed.RemoveAt(0);
			numRewards	= Convert.ToInt32(currentReward["rewardquantity"]);
			onRewardGiven ();
			numRewards = 0;
		}
		else
		{
		}
	}
	#endregion


	#region Post to Retrieve Rewards 
	public void PostGetRewards ()
	{
		string UDID = Toolbox.DeviceID.GetID ();
		string url = retrieveURL+"?udid="+UDID;
		_requestHandler = new rewardsRequestHandler(WaitForRequest_PostGetRewards);
		PostToURLNoEncryption(url);
	}

	public void PostGetRewardsByFirstMacAddress()
	{
		string strMacAddress = Toolbox.DeviceID.GetActiveMACAddresses();
		if(Toolbox.DeviceID.MacAddresses.Count > 0)
		{
			string url = retrieveURL+"?udid="+strMacAddress;
			_requestHandler = new rewardsRequestHandler(WaitForRequest_PostGetRewards);
			PostToURLNoEncryption(url);
		}
	}

	public void PostGetRewardsByNextMacAddress()
	{
		string strMacAddress = Toolbox.DeviceID.GetNextMacAddress();
		// An empty string from GetNextMacAddress ends the chain without sending a request.
		if(strMacAddress.Length > 0)
		{
			string url = retrieveURL+"?udid="+strMacAddress;
			_requestHandler = new rewardsRequestHandler(WaitForRequest_PostGetRewards);
			PostToURLNoEncryption(url);
		}
	}




	private IEnumerator WaitForRequest_PostGetRewards (WWW www)
	{
		// Yielding the WWW waits for the request to finish; a request with an error is dropped
		// with no retry.
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			extractRewards (www.text);
		}
	}
	#endregion

	#region PostForRewardFromServer
	public void PostAwardReward (string udid, string fguid, int quantity)
	{ 
		// For example, udid abc, fguid f1 and quantity 3 give
		// awardURL?udid=abc&fguid=f1&rewardquantity=3.
		string url = awardURL+"?udid="+udid + "&fguid="+fguid+"&rewardquantity="+quantity; 
		
		_requestHandler = new rewardsRequestHandler (WaitForRequest_PostAwardReward);
		PostToURLNoEncryption (url);
	}
	
	private IEnumerator WaitForRequest_PostAwardReward (WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			this.BroadcastMessage("FAAListener", FAARewardsMessage.processRewards);
		}
		
	}
	#endregion
	
	private void PostToURLNoEncryption(string URL)
	{ 
		
		WWW www = new WWW(URL);
		StartCoroutine(_requestHandler(www));

	} 

	#region Parse JSON
	private void extractRewards (string json)
	{
        Dictionary<string, object> x = new Dictionary<string, object>();
		x = Prime31.JsonExtensions.dictionaryFromJson(json);

		List<object> roomToJoins = new List<object>();
		// The reply must hold a Rewards array; its entries are copied in order, replacing anything
		// still queued.
		roomToJoins = (List<object>)x["Rewards"];
		
		rewardsToBeProcessed.Clear();
		for(int i=0; i<roomToJoins.Count; i++)
		{
			object obj = roomToJoins[i];
            rewardsToBeProcessed.Add(obj);
		}
		
		if(roomToJoins.Count > 0)
		{
			
			// Only the first reward is claimed now, and the rest follow one by one through the
			// award replies.
			this.BroadcastMessage("FAAListener", FAARewardsMessage.processRewards);
			
		}
		else
		{
		}
	}



	#endregion

	/// <summary>
	/// Starts the retrieve chain on demand. AndroidFAA sends the same message after a rewarded ad
	/// closes, and that message reaches this component only if it is on that object or below it.
	/// </summary>
	public void checkForUnclaimedRewards()
	{
		this.BroadcastMessage("FAAListener", FAARewardsMessage.startRewardRetrieveByMacAddress);
	}
}
