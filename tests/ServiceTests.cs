/*
 * Exercises the game's service layers inside the test world: analytics events, Facebook login and
 * score posting, profile pictures, social brag rewards, the achievements row, downloaded data,
 * server rewards, logs and native dialogs, the dev menu, pooled scenery props and Facebook
 * operation tracking. Most facts boot a world, drive it through static entry points on the native
 * plugin classes, and step the engine or a LocalServer until an expected state appears. They then
 * assert on recorded events, requests and currency. Environment variables set by a test are
 * cleared again by that test, so later boots see no override.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ServiceTests : World
{
	[Fact]
	public void AnalyticsLogsRunsPurchasesAndTabsWithVersionDataAndTestFlag()
	{
		UiScene scene = BootRunScene();
		scene.Play();
		// 12345 points are expected in the first game-over event as 12000 under ScoreNear1000.
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 12345);
		scene.EndRunBySkippingSaveMe();
		Assert.Equal("12000", Event("GAME_OVER_PART1")["ScoreNear1000"]);
		// The game-over data is split over three events; the finished run is the only game counted
		// so far, so TotalGamesPlayed is 1.
		Assert.Equal("1", Event("GAME_OVER_PART2")["TotalGamesPlayed"]);
		Assert.Equal("0", Event("GAME_OVER_PART3")["MegaNutLevel"]);

		Restart();
		new UiScene().Open<SettingsTab>(UI.Id.Settings, Tabs.FillSettings);
		Dictionary<string, string> opened = Event("SETTINGS_PAGE_OPENED");
		Assert.Equal(new[] { "1.0.0", "0000000000", "Yes" }, new[] { opened["Version"], opened["Data"], opened["IsTest"] });
	}

	[Fact]
	public void FacebookLogsInFetchesTheProfilePostsTheBestScoreOnceAllowedAndReadsFriendsScores()
	{
		UiScene scene = BootRunScene();
		// Profile pictures come from this machine: the player's is a 3x2 PNG, the friend's a web page.
		var pictures = new LocalServer();
		pictures.Answer("/me1.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg=="));
		pictures.Answer("/f1.png", "<html><body>Sorry, this page isn't available</body></html>");
		// Each cache result is recorded as "playerId success", and the list is sorted before it is
		// compared because the two downloads may finish in either order.
		var cached = new List<string>();
		ProfilePictureCache.onCached += (success, picture) => cached.Add(picture.playerId + " " + success);
		// {0} takes the player id, so me1 is fetched from /me1.png on the local server.
		ProfilePictureCache.instance.urlFormat = pictures.url + "/{0}.png";
		Facebook.instance.me = new FacebookMeResult { id = "me1", name = "Pat Player" };
		// The scores graph lists the friend with 500 and the player with 100. The table is
		// expected to hold only the friend's entry, and the retriever keeps only the first word of
		// the friend's name.
		Facebook.instance.SetGraphResult("app/scores", "{\"data\":[{\"score\":500,\"user\":{\"id\":\"f1\",\"name\":\"Anna Smith\"}},{\"score\":100,\"user\":{\"id\":\"me1\",\"name\":\"Pat Player\"}}]}");
		bool? loggedIn = null;
		// LogIn returns true when it starts a login; the callback stays pending until the native
		// session opens, and exactly one native login call is made.
		Assert.True(FBManager.system.LogIn((success, token) => loggedIn = success));
		Assert.Equal(1, FacebookAndroid.loginCalls);

		// The profile, scores and picture waits below all follow from this opened session.
		FacebookAndroid.OpenSession("token");
		Assert.True(loggedIn);
		Scene.StepUntil(() => FacebookMe.instance.valid);
		Assert.Equal("Pat Player", FacebookMe.instance.meResult.name);
		Scene.StepUntil(() => ScoreTable.instance.tableEntryList.Count == 1);
		Assert.Equal("f1", ScoreTable.instance.tableEntryList[0].socialId);
		Assert.Equal("Anna", FacebookScoreRetriever.instance.scoreList[0].playerName);
		// Downloads complete on the LocalServer's side, so its own StepUntil is used. The friend's
		// entry reports False because its answer is an HTML page, not an image.
		LocalServer.StepUntil(() => cached.Count == 2);
		Assert.Equal(new[] { "f1 False", "me1 True" }, cached.ToArray().OrderBy(c => c));
		Assert.Equal(new[] { 3, 2 }, new[] { ProfilePictureCache.instance.FindCachedPicture("me1").texture.width, ProfilePictureCache.instance.FindCachedPicture("me1").texture.height });
		// A failed download leaves no cached picture, so FindCachedPicture returns null for f1.
		Assert.Null(ProfilePictureCache.instance.FindCachedPicture("f1"));

		scene.Play();
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 1500);
		scene.EndRunBySkippingSaveMe();
		// With no publish permission, six seconds pass and the best score is still not reported.
		Engine.Run(6f);
		Assert.False(PersistentData.lifetime.reportedScoreFB);
		// Granting publish_actions lets the pending report go out within the next six seconds.
		FacebookAndroid.GrantPublishPermissions("publish_actions");
		Engine.Run(6f);
		Assert.True(PersistentData.lifetime.reportedScoreFB);
		// Twelve more seconds show the score is posted once, not again on later ticks, and with
		// the run's 1500.
		Engine.Run(12f);
		var posts = Facebook.instance.requests.FindAll(r => r.path == "me/scores");
		Assert.Single(posts);
		Assert.Equal("1500", posts[0].parameters["score"]);
		pictures.Dispose();
	}

	[Fact]
	public void SocialBragPaysTheArmedFacebookRewardOnceTheTwitterRewardAfterLogInAndAlternates()
	{
		UiScene scene = BootRunScene();
		scene.Play();
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 500);
		scene.EndRunBySkippingSaveMe();
		scene.ToScoreScreen();
		SocialBrag brag = scene.score.GetComponentInChildren<SocialBrag>();
		SocialBragReward facebookReward = brag.facebookButton.GetComponentInChildren<SocialBragReward>();
		// Before any brag, the Facebook button's reward shows a spanner.
		Assert.True(facebookReward.spanner.visible);

		Scene.Tap(brag.facebookButton);
		Assert.Equal(Config.misc.facebookLinkUrl, FacebookAndroid.shareDialogs[0]["link"]);
		// The share dialog succeeds twice, yet spanners equal one socialBragSpannerReward and no
		// nuts are given, so the armed reward pays once.
		FacebookAndroid.SucceedShareDialog(new Dictionary<string, object>());
		FacebookAndroid.SucceedShareDialog(new Dictionary<string, object>());
		Assert.Equal(Config.misc.socialBragSpannerReward, Currency.instance.spanners);
		Assert.Equal(0, Currency.instance.nuts);

		// With no Twitter session, the tap opens the login dialog first. After log-in and two
		// steps, the post is twitter_post filled with the 500 score.
		Scene.Tap(brag.twitterButton);
		Assert.Equal(1, TwitterAndroid.loginDialogs);
		TwitterAndroid.LogIn("pat");
		Engine.Step(2);
		Assert.Equal(new[] { Text.Get("twitter_post", 500) }, TwitterAndroid.posts);
		// The nut reward is paid only when the post request completes.
		TwitterAndroid.CompleteRequest();
		Assert.Equal(Config.misc.socialBragNutReward, Currency.instance.nuts);

		// A second run is played: back to the HUD, then playing again and ending with 900 points.
		scene.ui.Forward(scene.ui.hudScreen);
		Scene.StepUntil(() => scene.ui.currentScreen == scene.ui.hudScreen);
		GameStateManager.instance.ChangeState(GameState.Playing);
		CurrentGame.instance.ChangeMetric(CurrentGameMetric.Points, 900);
		scene.EndRunBySkippingSaveMe();
		scene.ToScoreScreen();
		// After the spanner reward has been paid, the Facebook button now offers nuts.
		Assert.True(facebookReward.nut.visible);
		Assert.False(facebookReward.spanner.visible);
	}

	[Fact]
	public void TheGameCircleRowShowsOnlyWhenSignedInAndOpensAchievements()
	{
		Boot();
		SettingsTab settings = new UiScene().Open<SettingsTab>(UI.Id.Settings, Tabs.FillSettings);
		// The row is the button's parent, and it is inactive while GameCircle is not signed in.
		Assert.False(settings.gameCircleButton.transform.parent.gameObject.activeSelf);

		GameCircle.signedIn = true;
		settings.Refresh();
		Assert.True(settings.gameCircleButton.transform.parent.gameObject.activeSelf);
		Scene.Tap(settings.gameCircleButton);
		// The tap asks GameCircle for its achievements view and nothing else.
		Assert.Equal(new[] { "achievements" }, GameCircle.shown);
	}

	[Fact]
	public void DataDownloadFeedsTheConfigAndTextsFromANewerVersionOrTheCacheOrTheShippedData()
	{
		using (var server = new LocalServer())
		{
			// Points the data download at the local server. The finally block clears it again.
			Environment.SetEnvironmentVariable("GAME_TEST_BUCKET_URL", server.url);
			try
			{
				// Every <int>1</int> in the shipped configA.xml becomes <int>3</int>. A SaveMe
				// cost of 3 therefore shows the downloaded config is in use, while 1 means the
				// shipped file is.
				string config = File.ReadAllText(Path.Combine(Program.FindDataFolder(), "configA.xml")).Replace("<int>1</int>", "<int>3</int>");
				// dv.txt carries the remote version number. android.txt carries sectioned data:
				// [version] 5, [text] with me=Moi, and [configA] with the edited XML.
				server.Answer("/data/android/android/test/dv.txt", "5");
				server.Answer("/data/android/android/test/android.txt", "[version]\n5\n[text]\nme=Moi\n[configA]\n" + config);
				Boot();
				Assert.Equal("Moi", Text.Get("me"));
				Assert.Equal("5", Data.instance.GetVersion());
				Assert.Equal(3, SaveMe.instance.cost);
				// The downloaded data is cached in a file named android under persistentDataPath.
				Assert.Contains("me=Moi", File.ReadAllText(Path.Combine(Application.persistentDataPath, "android")));

				// Remote version 3 is lower than the cached 5, so the cached Moi is kept rather
				// than Old.
				server.Answer("/data/android/android/test/dv.txt", "3");
				server.Answer("/data/android/android/test/android.txt", "[version]\n3\n[text]\nme=Old");
				Restart();
				Assert.Equal("Moi", Text.Get("me"));

				// A version answer that is not a number also leaves the cache in use.
				server.Answer("/data/android/android/test/dv.txt", "<html>Not Found</html>");
				Restart();
				Assert.Equal("Moi", Text.Get("me"));

				// With the server gone, the cache alone still supplies both the texts and the
				// config.
				server.Dispose();
				Restart();
				Assert.Equal("Moi", Text.Get("me"));
				Assert.Equal(3, SaveMe.instance.cost);

				// With neither cache nor server, the download is invalid and the shipped data
				// applies: Me and a cost of 1.
				File.Delete(Path.Combine(Application.persistentDataPath, "android"));
				Restart();
				Assert.False(DataDownload.instance.isValid);
				Assert.Equal("Me", Text.Get("me"));
				Assert.Equal(1, SaveMe.instance.cost);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_TEST_BUCKET_URL", null);
			}
		}
	}

	[Fact]
	public void RewardsFromTheRewardsServerAreAwardedOneByOne()
	{
		using (var server = new LocalServer())
		{
			// One quantity is a JSON number and the other a string; both are expected as the ints
			// 5 and 7.
			server.Answer("/retrieve", "{\"Rewards\":[{\"fguid\":\"a\",\"rewardquantity\":5},{\"fguid\":\"b\",\"rewardquantity\":\"7\"}]}");
			server.Answer("/award", "ok");
			// The override URLs are set only around Boot and cleared right after it.
			Environment.SetEnvironmentVariable("GAME_FAA_RETRIEVE_URL", server.url + "/retrieve");
			Environment.SetEnvironmentVariable("GAME_FAA_AWARD_URL", server.url + "/award");
			Boot();
			Environment.SetEnvironmentVariable("GAME_FAA_RETRIEVE_URL", null);
			Environment.SetEnvironmentVariable("GAME_FAA_AWARD_URL", null);
			var given = new List<int>();
			// Records numRewards at each onRewardGiven, so the list holds each reward's quantity
			// in the order they were given.
			FAARewards.onRewardGiven += () => given.Add(FAARewards.numRewards);

			Assert.True(FAAManager.system.ShowFullscreenAd("rewards", null, true));
			// Closing the rewards ad starts the retrieve request, which is followed by one award
			// request per reward.
			FlurryAndroid.CloseAd("rewards");
			// The wait ends at two rewards and three requests: one retrieve plus an award for each
			// reward.
			LocalServer.StepUntil(() => given.Count == 2 && server.Requests().Length == 3);
			Assert.Equal(new[] { 5, 7 }, given);
			string id = SystemInfo.deviceUniqueIdentifier;
			// Every request carries the device's udid, and the awards add each reward's fguid and
			// quantity in the retrieved order.
			Assert.Equal(new[] { "/retrieve?udid=" + id, "/award?udid=" + id + "&fguid=a&rewardquantity=5", "/award?udid=" + id + "&fguid=b&rewardquantity=7" }, server.Requests());
		}
	}

	[Fact]
	public void LogsOpenAsAWebPageAndPromptsAndAlertsGoThroughTheNativeDialogs()
	{
		Boot();
		Debug.Log("all fine");
		Debug.LogWarning("careful");
		// Show writes the log into a page file; the first web view URL opened is that file's path.
		Logs.instance.SendMessage("Show");
		string page = File.ReadAllText(EtceteraAndroid.webViewUrls[0]);
		Assert.Contains("all fine</p>", page);
		// Warnings are marked in the page by a paragraph with the warning id.
		Assert.Contains("<p id=\"warning\">", page);

		var answers = new List<string>();
		TextEntry.instance.Show("Title", "Message", "text", answers.Add);
		// The native prompt receives title, message, the given text, an empty fourth field, and
		// the OK and CANCEL labels.
		Assert.Equal(new[] { "Title", "Message", "text", string.Empty, "OK", "CANCEL" }, EtceteraAndroid.prompts[0]);
		// TextEntry is the top input layer while the prompt is up.
		Assert.Equal(InputLayer.TextEntry, MyInput.instance.topLayer);
		EtceteraAndroid.AnswerPrompt("typed");
		TextEntry.instance.Show(answers.Add);
		EtceteraAndroid.CancelPrompt();
		// A cancelled prompt answers null, and afterwards the UI layer is on top again.
		Assert.Equal(new[] { "typed", null }, answers);
		Assert.Equal(InputLayer.UI, MyInput.instance.topLayer);

		// A text entry destroyed and made again: an answer reaches the new one only.
		GameObject entry = TextEntry.instance.gameObject;
		UnityEngine.Object.Destroy(TextEntry.instance);
		Engine.Step();
		entry.AddComponent<TextEntry>();
		Engine.Step();
		// The answer must restore this pushed Popup layer rather than UI, and only the new entry
		// may record "again".
		MyInput.instance.PushInputLayer(InputLayer.Popup);
		TextEntry.instance.Show(answers.Add);
		EtceteraAndroid.AnswerPrompt("again");
		Assert.Equal(new[] { "typed", null, "again" }, answers);
		Assert.Equal(InputLayer.Popup, MyInput.instance.topLayer);

		Alert.instance.ShowInfo("Info", "{0} nuts", 5);
		// The {0} in the message is filled with 5 before the alert reaches the native dialog.
		Assert.Equal(new[] { "Info", "5 nuts", "OK" }, EtceteraAndroid.alerts[0]);
	}

	[Fact]
	public void ADevMenuPageLaysItemsOutInTwoColumnsWithTheirTextLockAndAction()
	{
		GameObject root = Scene.Root("DevMenu");
		root.AddComponent<Camera>();
		root.AddComponent<MyInput>();
		DevMenu menu = root.AddComponent<DevMenu>();
		// The item prefab is an asset, outside the running scene.
		GameObject prefab = Scene.Add<Transform>(Scene.Root("Assets"), "Item").gameObject;
		prefab.AddComponent<SpriteMesh>().elements = new[] { new SpriteMesh.Element { color = Color.white } };
		Scene.Add<SpriteMeshGlyphExt>(prefab);
		// Item touch boxes sit on the DevMenu input layer.
		Scene.Add<TouchBox>(prefab).layer = InputLayer.DevMenu;
		menu.itemPrefab = prefab.AddComponent<DevMenuItem>();
		DevMenuPage page = Scene.Add<DevMenuPage>(root, "Cheats");
		Scene.Add<SpriteMeshGlyphExt>(page.gameObject, "Title");
		root.SetActive(true);
		int taps = 0;
		bool locked = false;
		// Init's callback fills the page with three items. Only the first has an action and a
		// lock.
		page.Init(() =>
		{
			page.AddItem().Init(() => "Add nuts", () => taps++, () => locked);
			page.AddItem().Init(() => "Two", null);
			page.AddItem().Init(() => "Three", null);
		});

		page.Open();
		DevMenuItem[] items = page.GetComponentsInChildren<DevMenuItem>();
		// Items fill two columns at x -288 and 288. The third item starts a new row 150 lower, at
		// y -230.
		Assert.Equal(new[] { new Vector3(-288f, -80f, 1f), new Vector3(288f, -80f, 1f), new Vector3(-288f, -230f, 1f) },
			Array.ConvertAll(items, i => i.transform.localPosition));
		Engine.Step();
		Assert.Equal("Cheats", page.GetComponentInChildren<SpriteMeshGlyphExt>().text);
		Assert.Equal("Add nuts", items[0].GetComponentInChildren<SpriteMeshGlyphExt>().text);
		Scene.Tap(items[0].GetComponentInChildren<TouchBox>());
		Assert.Equal(1, taps);
		// Once a step has passed with locked set to true, a tap no longer runs the action and the
		// item's sprite turns gray.
		locked = true;
		Engine.Step();
		Scene.Tap(items[0].GetComponentInChildren<TouchBox>());
		Assert.Equal(1, taps);
		Assert.Equal(Color.gray, items[0].GetComponentInChildren<SpriteMesh>().elements[0].color);
	}

	[Fact]
	public void APropPlaceholderBorrowsAMatchingPropFromThePoolAndReturnsIt()
	{
		GameObject root = Scene.Root("Scenery");
		var pool = Scene.Add<SceneryPropPool>(root);
		// The tree is a Left T2 with id 7 and two leaf renderers; the rock is a Center T2.
		SceneryProp tree = Scene.Add<SceneryProp>(pool.gameObject, "Tree");
		tree.type = SceneryPropType.T2;
		tree.placement = SceneryPropPlacement.Left;
		tree.id = 7;
		Scene.Add<MeshRenderer>(tree.gameObject, "_0_leaves");
		Scene.Add<MeshRenderer>(tree.gameObject, "_1_leaves");
		SceneryProp rock = Scene.Add<SceneryProp>(pool.gameObject, "Rock");
		rock.type = SceneryPropType.T2;
		rock.placement = SceneryPropPlacement.Center;
		var slot = Scene.Add<SceneryPropPlaceholder>(root);
		slot.type = SceneryPropType.T2;
		slot.placement = SceneryPropPlacement.Center;
		// slot is a Center T2 with an empty allowedProps, and it is expected to get the rock, the
		// only Center T2 in the pool.
		slot.allowedProps = new SceneryProp[0];
		var picky = Scene.Add<SceneryPropPlaceholder>(root);
		picky.type = SceneryPropType.T1;
		// picky is T1 but lists the tree, a T2, plus a null entry, and it still gets the tree.
		picky.allowedProps = new[] { tree, null };
		root.SetActive(true);

		slot.PrepareForUse();
		Assert.Same(rock, slot.prop);
		Assert.Same(slot.transform, rock.transform.parent);
		Assert.False(rock.isInPool);
		picky.PrepareForUse();
		Assert.Same(tree, picky.prop);
		// Only one of the tree's two leaf renderers stays enabled once the tree is placed.
		Assert.Single(Array.FindAll(tree.GetComponentsInChildren<MeshRenderer>(), r => r.enabled));

		// Finished puts the rock back in the pool under the pool's transform and clears slot.prop.
		slot.Finished();
		Assert.True(rock.isInPool);
		Assert.Same(pool.transform, rock.transform.parent);
		Assert.Null(slot.prop);
		slot.PrepareForUse();
		Assert.Same(rock, slot.prop);
		// With the rock taken again and the tree still held by picky, no free T2 prop is left.
		Assert.Null(SceneryPropPool.instance.FindSceneryProp(SceneryPropType.T2));
	}

	[Fact]
	public void FacebookOperationsAreMarkedInProgressUntilTheyEndAndPostsReadTheirIds()
	{
		Boot();
		var inProgress = new List<bool>();
		// The callback records whether LogIn is still marked in progress while the callback runs.
		// It is, and the mark clears afterwards.
		FBManager.system.LogIn((success, token) => inProgress.Add(FBSystem.IsOperationInProgress(FBSystem.Operation.LogIn)));
		Assert.True(FBSystem.IsOperationInProgress(FBSystem.Operation.LogIn));
		FacebookAndroid.OpenSession("token");
		Assert.Equal(new[] { true }, inProgress);
		Assert.False(FBSystem.IsOperationInProgress(FBSystem.Operation.LogIn));

		var posts = new List<FB.Post>();
		var message = new FB.PostParams { postType = FB.PostType.Message, message = "hi" };
		Assert.True(FBManager.system.Post(message, (success, s, post) => posts.Add(post)));
		Facebook.instance.SetGraphResult("me/photos", "{\"post_id\":\"p9\",\"id\":\"pic9\"}");
		FBManager.system.Post(new FB.PostParams { postType = FB.PostType.Photo, photoData = new byte[1] }, (success, s, post) => posts.Add(post));
		// posts[0] comes from the message post and posts[1] from the photo post. The photo's
		// post_id and id from the me/photos result become postId and pictureId.
		Assert.Equal(new[] { "p9", "pic9" }, new[] { posts[1].postId, posts[1].pictureId });

		FBManager.system.LogOut();
		// After LogOut, a post is refused outright and Post returns false.
		Assert.False(FBManager.system.Post(message, null));
		// With babysitter set, the same post is accepted, and its callback reports the failure "no
		// session".
		FBManager.system.settings.babysitter = true;
		string error = null;
		Assert.True(FBManager.system.Post(message, (success, s, post) => error = success ? null : s));
		Assert.Equal("no session", error);
	}
}
