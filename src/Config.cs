/*
 * Loads the game configuration at startup and serves its sections through static accessors. Awake
 * registers the instance, Start parses the "configA" text into a root object and initializes it,
 * and WaitUntilReady lets other coroutines pause until a root exists. The static section
 * properties read through the instance, so calling them before Awake has run throws a null
 * reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//=======================================================================
public class Config : MonoBehaviour
{
	static Config 		_instance;
	
	[SerializeField]
	ConfigData_Root 	_root;
	
	public static Config instance { get { return _instance; } }
	
	public static ConfigData_Promotions			promotions		{ get { return _instance._root.promotions; }	}
	public static ConfigData_PromoCodes			promoCodes		{ get { return _instance._root.promoCodes; }	}
	public static ConfigData_Missions 			missions 		{ get { return _instance._root.missions; }		}
	public static ConfigData_MysteryBox 		mysteryBox 		{ get { return _instance._root.mysteryBox; }		}
	public static ConfigData_SaveMe 			saveMe 			{ get { return _instance._root.saveMe; }		}
	public static ConfigData_DailyChallenge 	dailyChallenge 	{ get { return _instance._root.dailyChallenge; }}
	public static ConfigData_WeeklyChallenge 	weeklyChallenge { get { return _instance._root.weeklyChallenge; }}
	public static ConfigData_Garage 			garage 			{ get { return _instance._root.garage; }		}
	public static ConfigData_Powerups 			powerups		{ get { return _instance._root.powerups; }		}
	public static ConfigData_Shop				shop			{ get { return _instance._root.shop; }			}
	public static ConfigData_Misc				misc			{ get { return _instance._root.misc; }			}
	
	
	public ConfigData_Root root { get { return _root; } }

	void Awake()
	{
		_instance = this;
	}
	
	IEnumerator Start()
	{
		var text = Data.instance.GetText( "configA" ); 
		
		// Replaces any root set in the Inspector with the parsed one.
		_root = Helper.ObjectFromXmlText<ConfigData_Root>( text );
		
		// Runs in the same frame as the assignment, so no waiting coroutine resumes before Init
		// finishes.
		_root.Init();
		
		yield return null;
	}
	
	public static IEnumerator WaitUntilReady()
	{
		// Checks once per frame.
		while( _instance == null || _instance._root == null )
			yield return null;
	}

}
