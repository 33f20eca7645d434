using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world: the engine and the plug-in stand-ins reset, the game's
/// static fields back to their first values, and a new empty save folder.
/// </summary>
public abstract class World
{
	private static List<KeyValuePair<FieldInfo, object>> _pristine;

	protected World()
	{
		Reset();
		string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		Application.persistentDataPath = save;
	}

	/// <summary>
	/// The app closed and started again on the same save folder; the stand-ins start afresh, and
	/// beforeBoot may set them up.
	/// </summary>
	protected static void Restart(Action beforeBoot = null)
	{
		Reset();
		if (beforeBoot != null)
		{
			beforeBoot();
		}
		Boot();
	}

	private static void Reset()
	{
		Engine.Reset();
		EtceteraAndroid.Reset();
		FacebookAndroid.Reset();
		ChartboostAndroid.Reset();
		FlurryAndroid.Reset();
		AmazonIAP.Reset();
		TwitterAndroid.Reset();
		PlayGameServices.Reset();
		GameCircle.Reset();
		FuseboxxAndroid.Reset();
		VungleAndroid.Reset();
		if (_pristine == null)
		{
			_pristine = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(Main).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!field.IsInitOnly && !field.IsLiteral)
					{
						_pristine.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in _pristine)
		{
			pair.Key.SetValue(null, pair.Value);
		}
	}

	/// <summary>
	/// The parameters of the last analytics event of that name.
	/// </summary>
	protected static Dictionary<string, string> Event(string name)
	{
		return FlurryAndroid.events.FindLast(e => e.name == name).parameters;
	}

	/// <summary>
	/// Boots and starts a UI scene with the screens of a run.
	/// </summary>
	protected static UiScene BootRunScene(bool completedTutorial = true)
	{
		Boot();
		PersistentData.lifetime.completedTutorial = completedTutorial;
		var scene = new UiScene();
		scene.AddRunScreens();
		scene.Start();
		return scene;
	}

	/// <summary>
	/// The store knows every IAP product of the shipped config but the missing ones.
	/// </summary>
	protected static void StockStore()
	{
		StockStore(new string[0]);
	}

	protected static void StockStore(params string[] missing)
	{
		var root = Helper.ObjectFromXmlText<ConfigData_Root>(File.ReadAllText(Path.Combine(Program.FindDataFolder(), "configA.xml")));
		root.Init();
		foreach (ConfigData_Shop_Item item in root.shop.iapItems)
		{
			if (Array.IndexOf(missing, item.product) < 0)
			{
				AmazonIAP.availableItems.Add(new AmazonItem { sku = item.product, price = "$" + item.iapTier + ".99", title = item.title });
			}
		}
	}

	/// <summary>
	/// The boot scene as the start builds it, run until Main reports its start done; editConfig
	/// may change the shipped config's text first.
	/// </summary>
	protected static void Boot(Func<string, string> editConfig = null)
	{
		bool done = false;
		Main.onStartDone += () => done = true;
		DataDownload download = Program.BuildBootScene();
		if (editConfig != null)
		{
			TextAsset[] texts = download.dataAsset.android.textAssets;
			int i = Array.FindIndex(texts, t => t.name == "configA");
			texts[i] = new TextAsset("configA", editConfig(texts[i].text));
		}
		LocalServer.StepUntil(() => done);
	}
}
