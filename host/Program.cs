// The start: does the engine's part and no more. It builds the objects the boot scene holds, with
// their inspector values, registers the main scene that Boot loads, then runs frames for the game
// seconds given (default 10), 60 frames a second.
// Settings (environment): GAME_SAVE_PATH (save folder), GAME_TEST_BUCKET_URL and
// GAME_LIVE_BUCKET_URL (data download servers), GAME_FAA_RETRIEVE_URL and GAME_FAA_AWARD_URL (the
// reward ads' rewards server); none by default.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		Application.persistentDataPath = Setting("GAME_SAVE_PATH", Path.Combine(Path.GetTempPath(), "game-save"));
		Console.WriteLine("Save folder: " + Application.persistentDataPath);
		float loadingProgress = 0f;
		global::Main.onStartDone += () =>
		{
			loadingProgress = Loading.instance.progress;
			Console.WriteLine("Start done at frame " + Time.frameCount);
		};
		BuildBootScene();
		// Frames are paced at 60 a second, so that the data download has the real time it has on a phone.
		var clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= (int)Math.Ceiling(seconds * 60f); ++frame)
		{
			Engine.Step();
			Thread.Sleep(Math.Max(0, (int)(frame * 1000L / 60 - clock.ElapsedMilliseconds)));
		}
		Console.WriteLine(string.Format("Ran {0} frames; loading progress reached {1}; scenes asked for: {2}",
			Time.frameCount, loadingProgress, string.Join(", ", Application.loadedLevels)));
		Console.WriteLine(string.Format("Services started: Chartboost app {0}, Flurry sessions {1}, Facebook {2}, Twitter key {3}, GameCircle {4}, Vungle app {5}, store requests {6}",
			ChartboostAndroid.appId, FlurryAndroid.sessions.Count, FacebookAndroid.initialised, TwitterAndroid.consumerKey,
			GameCircle.initialised, VungleAndroid.appId, Prime31.AmazonIAP.itemDataRequests.Count));
		return 0;
	}

	public static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	/// <summary>
	/// The shipped data folder, data/android, found from the working folder or the program's.
	/// </summary>
	public static string FindDataFolder()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "data", "android");
				if (Directory.Exists(path))
				{
					return path;
				}
			}
		}
		throw new DirectoryNotFoundException("data/android");
	}

	public static DataAsset LoadDataAsset()
	{
		var list = ScriptableObject.CreateInstance<DataListAsset>();
		list.name = "android";
		string[] files = Directory.GetFiles(FindDataFolder());
		list.textAssets = Array.ConvertAll(files, f => new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllText(f)));
		var asset = ScriptableObject.CreateInstance<DataAsset>();
		asset.android = list;
		return asset;
	}

	/// <summary>
	/// The boot scene: the splash, the data download and the loading screen. Its objects are filled
	/// in while inactive and then woken together, as a scene load would; the main scene is built when
	/// Boot loads it.
	/// </summary>
	public static DataDownload BuildBootScene()
	{
		var splash = new GameObject("Boot");
		splash.AddComponent<Boot>();

		DataAsset dataAsset = LoadDataAsset();
		var downloadObject = new GameObject("DataDownload");
		downloadObject.SetActive(false);
		DataDownload download = downloadObject.AddComponent<DataDownload>();
		download.dataAsset = dataAsset;
		download.testBucketUrl = Setting("GAME_TEST_BUCKET_URL", string.Empty);
		download.liveBucketUrl = Setting("GAME_LIVE_BUCKET_URL", string.Empty);
		downloadObject.SetActive(true);

		var loading = new GameObject("Loading");
		loading.SetActive(false);
		Loading l = loading.AddComponent<Loading>();
		l.root = Child(loading, "Root");
		l.root.SetActive(false);
		l.bar = Child(l.root, "Bar").transform;
		loading.SetActive(true);

		Application.levelBuilders["Main"] = () => BuildMainScene(dataAsset);
		return download;
	}

	/// <summary>
	/// The main scene: Data, Config, the managers, Main, the cars, the mesh pool and the services.
	/// </summary>
	private static GameObject BuildMainScene(DataAsset dataAsset)
	{
		var root = new GameObject("Main");
		root.SetActive(false);
		root.AddComponent<Data>().dataAsset = dataAsset;
		root.AddComponent<Config>();
		root.AddComponent<PersistentData>();
		root.AddComponent<MyInput>();
		root.AddComponent<Settings>();
		root.AddComponent<GameStateManager>();
		root.AddComponent<Currency>();
		root.AddComponent<Garage>();
		root.AddComponent<Shop>();
		root.AddComponent<ShopIAP>();
		root.AddComponent<Multiplier>();
		root.AddComponent<BoostsManager>();
		root.AddComponent<PowerupManager>();
		root.AddComponent<Powerups>();
		root.AddComponent<Missions>();
		root.AddComponent<DailyChallenge>();
		root.AddComponent<WeeklyChallenge>();
		root.AddComponent<PromoCodes>();
		root.AddComponent<CurrentGame>();
		root.AddComponent<Tutorial>();
		root.AddComponent<Shield>();
		root.AddComponent<SaveMe>();
		root.AddComponent<MusicController>();
		root.AddComponent<SfxController>();
		root.AddComponent<ScoreTable>();
		root.AddComponent<ProfilePictureCache>().urlFormat = "https://graph.facebook.com/{0}/picture";
		root.AddComponent<FacebookMe>();
		root.AddComponent<FacebookScoreReporter>();
		root.AddComponent<FacebookScoreRetriever>();
		root.AddComponent<CBManager>().android_amazon = new CBManager.Config { appId = "app", appSignature = "signature" };
		root.AddComponent<FAAManager>().android = new FAAManager.Config { key = "key", ads = FAA.Ads.Flurry };
		// A reward ad's rewards: AndroidFAA broadcasts to the object that FAAManager puts it on.
		FAARewards rewards = root.AddComponent<FAARewards>();
		rewards.retrieveURL = Setting("GAME_FAA_RETRIEVE_URL", string.Empty);
		rewards.awardURL = Setting("GAME_FAA_AWARD_URL", string.Empty);
		root.AddComponent<FBManager>().android = new FBManager.Settings();
		root.AddComponent<TWManager>().android = new TWManager.Config { consumerKey = "key", consumerSecret = "secret" };
		root.AddComponent<SocialGamingManager>().android = new SocialGamingManager.Config();
		root.AddComponent<FuseboxxSystem>();
		root.AddComponent<VGLManager>().android = new VGLManager.Config { appId = "app" };
		root.AddComponent<Ads>();
		root.AddComponent<Analytics>();
		root.AddComponent<TextEntry>();
		root.AddComponent<Alert>();
		root.AddComponent<global::Main>();

		GameObject car = Child(root, "PlayerCar");
		car.AddComponent<PlayerCar>().carGfx = AddCarGfx(car);
		GameObject stigCar = Child(root, "StigCar");
		stigCar.AddComponent<StigCar>().carGfx = AddCarGfx(stigCar);
		GameObject stigAnims = Child(root, "StigAnims");
		stigAnims.AddComponent<Animation>();
		stigAnims.AddComponent<StigAnims>();
		Child(root, "Chunks").AddComponent<ChunkManager>();
		root.AddComponent<GameCamera>();
		root.AddComponent<Stig>();

		// The meshes are art: each is an empty placeholder named after its id.
		GameObject pool = Child(root, "PlayerMeshPool");
		GameObject cars = Child(pool, "Cars");
		foreach (string id in Enum.GetNames(typeof(PlayerCarId)))
		{
			Child(cars, id);
		}
		GameObject drivers = Child(pool, "Drivers");
		foreach (string id in Enum.GetNames(typeof(PlayerCarDriverId)))
		{
			Child(drivers, id);
		}
		pool.AddComponent<PlayerMeshPool>();

		root.SetActive(true);
		return root;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// A car's graphics: the car itself is the chassis, with a helmet below it.
	/// </summary>
	private static CarGfx AddCarGfx(GameObject car)
	{
		CarGfx gfx = car.AddComponent<CarGfx>();
		gfx.chassis = car.transform;
		gfx.chassisAnimation = car.AddComponent<Animation>();
		gfx.helmetAnimation = Child(car, "Helmet").AddComponent<Animation>();
		return gfx;
	}
}
