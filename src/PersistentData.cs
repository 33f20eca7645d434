/*
 * Awake only sets the instance, and Load must run before anything reads a section; it either reads
 * the saved file or builds new data and writes it at once. WaitForLoad lets coroutines yield until
 * Load has set the data. Save with no argument only marks the data dirty, and LateUpdate writes
 * it, so every change made in one frame ends in a single write of the whole file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The player's saved data, one XML file in the persistent data folder. Sections are reached
/// through the static accessors once Load has run.
/// </summary>
public class PersistentData : MonoBehaviour
{
	public class Lifetime
	{
		public int games;
		public int maxScore;
		public int maxSeconds;
		public int maxNuts;
		public int totalNuts;
		public bool completedTutorial;
		public bool reportedScoreFB;
		public int iapTotalTiers;
		public int iapNutPurchases;
		public int iapNutTiers;
		public int iapSpannerPurchases;
		public int iapSpannerTiers;
		/// <summary>
		/// The first play date is set only when Load builds new data.
		/// </summary>
		public int yearFirstPlayed;
		public int monthFirstPlayed;
		public int dayFirstPlayed;
	}

	public class Misc
	{
		/// <summary>
		/// Field initializers give new data its defaults, and XmlSerializer keeps them for any
		/// element a loaded file lacks.
		/// </summary>
		public bool adsEnabled = true;
		public int nextHomeScreenHint;
		public int nextResultsScreenHint;
		public int multiplier = 1;
	}

	public class Garage
	{
		public int selectedCar;
		public int selectedDriver;
		public List<int> ownedCars = new List<int>();
		public List<int> ownedDrivers = new List<int>();
	}

	public class Currency
	{
		public int nuts;
		public int spanners;
	}

	public class Boosts
	{
		public int indestructibleCar;
		public int multiplierPlus5;
		public int mysteryBox;
		public int nutDoubler;
	}

	public class Powerups
	{
		public int megaNut;
		public int rocketRobin;
		public int hoover;
		public int multiplierTimes2;
	}

	public class Missions
	{
		public int currentSet;
		public int iteration;
		public int numSetsCompleted;
		public int[] progress = new int[3];
		public bool[] completed = new bool[3];
	}

	public class DailyChallenge
	{
		public int cogsCollected;
		public int numCompleted;
		public int lastCompletedIndex;
		public string lastCompletedDate = string.Empty;
	}

	public class WeeklyChallenge
	{
		public int helmetsCollected;
		public int numCompleted;
		public int week = -1;
		public int completedWeek = -1;
	}

	public class Settings
	{
		public bool musicOn = true;
		public bool sfxOn = true;
	}

	public class PromoCodes
	{
		public List<string> used = new List<string>();
	}

	/// <summary>
	/// Loading expects a root element named save, so renaming it would make existing files
	/// unreadable.
	/// </summary>
	[XmlRoot("save")]
	public class SaveData
	{
		public Lifetime lifetime = new Lifetime();
		public Misc misc = new Misc();
		public Garage garage = new Garage();
		public Currency currency = new Currency();
		public Boosts boosts = new Boosts();
		public Powerups powerups = new Powerups();
		public Missions missions = new Missions();
		public DailyChallenge dailyChallenge = new DailyChallenge();
		public WeeklyChallenge weeklyChallenge = new WeeklyChallenge();
		public Settings settings = new Settings();
		public PromoCodes promoCodes = new PromoCodes();
	}

	private const string FileName = "save.xml";

	private static PersistentData _instance;
	public static PersistentData instance { get { return _instance; } }

	private SaveData _data;
	private bool _saveAtEndOfFrame;

	/// <summary>
	/// These accessors read _instance and then _data, so they throw a NullReferenceException if
	/// used before Awake or before Load.
	/// </summary>
	public static Lifetime lifetime { get { return _instance._data.lifetime; } }
	public static Misc misc { get { return _instance._data.misc; } }
	public static Garage garage { get { return _instance._data.garage; } }
	public static Currency currency { get { return _instance._data.currency; } }
	public static Boosts boosts { get { return _instance._data.boosts; } }
	public static Powerups powerups { get { return _instance._data.powerups; } }
	public static Missions missions { get { return _instance._data.missions; } }
	public static DailyChallenge dailyChallenge { get { return _instance._data.dailyChallenge; } }
	public static WeeklyChallenge weeklyChallenge { get { return _instance._data.weeklyChallenge; } }
	public static Settings settings { get { return _instance._data.settings; } }
	public static PromoCodes promoCodes { get { return _instance._data.promoCodes; } }

	private static string path { get { return Path.Combine(Application.persistentDataPath, FileName); } }

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Reads the saved file, or starts new data: ads on, first played today, and the config's free
	/// car and driver owned and selected.
	/// </summary>
	public void Load()
	{
		// When a file exists it is used as read, and none of the new-data steps below run.
		if (File.Exists(path))
		{
			_data = Helper.ObjectFromXmlText<SaveData>(File.ReadAllText(path));
			return;
		}
		_data = new SaveData();
		DateTime today = DateTime.Now;
		_data.lifetime.yearFirstPlayed = today.Year;
		_data.lifetime.monthFirstPlayed = today.Month;
		_data.lifetime.dayFirstPlayed = today.Day;
		// Find takes the first free item in list order, and the result is used without a null
		// check, so the config needs at least one free car and one free driver.
		ConfigData_Garage_Item car = Config.garage.carList.Find(IsFree);
		ConfigData_Garage_Item driver = Config.garage.driverList.Find(IsFree);
		_data.garage.ownedCars.Add((int)car.carId);
		_data.garage.selectedCar = (int)car.carId;
		_data.garage.ownedDrivers.Add((int)driver.driverId);
		_data.garage.selectedDriver = (int)driver.driverId;
		// The new file is written at once instead of waiting for LateUpdate.
		Save(true);
	}

	private static bool IsFree(ConfigData_Garage_Item item)
	{
		return item.nuts == 0 && !item.comingSoon && !item.promo;
	}

	public IEnumerator WaitForLoad()
	{
		// Yields one frame at a time until Load has set _data.
		while (_data == null)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Writes now when immediate; otherwise once at the end of this frame, however often it is
	/// asked.
	/// </summary>
	public void Save(bool immediate = false)
	{
		if (!immediate)
		{
			_saveAtEndOfFrame = true;
			return;
		}
		// The flag is cleared first, so LateUpdate does not write a second time in this frame.
		_saveAtEndOfFrame = false;
		var serializer = new XmlSerializer(typeof(SaveData));
		// Creates the folder when it is missing and does nothing when it exists.
		Directory.CreateDirectory(Application.persistentDataPath);
		// StreamWriter opened on a path replaces the whole file on each write.
		using (var writer = new StreamWriter(path))
		{
			serializer.Serialize(writer, _data);
		}
	}

	/// <summary>
	/// Runs after every Update, so all deferred Save calls made during a frame end in one write.
	/// </summary>
	void LateUpdate()
	{
		if (_saveAtEndOfFrame)
		{
			Save(true);
		}
	}
}
