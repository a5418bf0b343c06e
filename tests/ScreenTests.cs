/*
 * Tests for the main-screen extras, background picker, guide, more-games pages, dress screen,
 * games menu and loading bar. Each test builds components with Add, fills their public fields, and
 * moves time on with Frame, GameSceneBuilder.Run or RunUntil. It then checks object activity,
 * PlayerPrefs keys, ad flags and the active scene. Tests share PlayerPrefs, Advertisement
 * readiness and EngineHost, so a test sets each key and flag it relies on before asserting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 9 to 20: the main screen's other parts and the dress, games-menu and loading
/// screens, each driven by its buttons' own calls.</summary>
public class ScreenTests : GameTest
{
	/// <summary>
	/// Makes count separate GameObjects named by index; Objects(3) gives Object0, Object1 and
	/// Object2, used as button parts, guide buttons or page tags.
	/// </summary>
	static GameObject[] Objects(int count)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++) {
			all[i] = new GameObject("Object" + i);
		}
		return all;
	}

	/// <summary>
	/// Writes the animal index before Build, then runs one frame so start-up code has run before
	/// the test adds its own components.
	/// </summary>
	static GameSceneBuilder MainScene(int animal)
	{
		PlayerPrefs.SetInt("CurrentShark", animal);
		GameSceneBuilder scene = GameSceneBuilder.Build();
		Frame();
		return scene;
	}

	[Fact]
	public void OtherActionUnlocksForGoodAfterARewardedVideo()
	{
		GameSceneBuilder scene = MainScene(0);
		UIOtherAction other = Add<UIOtherAction>();
		GameObject[] parts = Objects(3);
		other.Button = parts[0];
		other.ButtonPoint = parts[1];
		other.UpgradeLight = parts[2];
		other.buttonBg = Add<UISprite>();
		other.buttonSpriteName = new[] { "Locked", "Unlocked" };
		// With no rewarded video ready, the enable-time check hides the button and the click below
		// buys nothing.
		Frame();
		Assert.False(other.Button.activeSelf);
		other.ClickButton();
		Assert.Equal(0, PlayerPrefs.GetInt("HaveBuyAction", 0));
		Advertisement.MakeReady("rewardedVideo");
		// Turning the object off and on reruns the enable-time check, which now sees the ready
		// video and shows the button.
		other.gameObject.SetActive(false);
		other.gameObject.SetActive(true);
		Assert.True(other.Button.activeSelf);
		other.ClickButton();
		Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyAction", 0));
		// A paid click saves HaveBuyAction as 1 and sets the player animator's ActionType to 6.
		Assert.Equal(6, scene.Player.playerAni.GetInteger("ActionType"));
		Assert.True(other.UpgradeLight.activeSelf);
		// The upgrade light is on right after buying and off after 3.1 seconds.
		GameSceneBuilder.Run(3.1f);
		Assert.False(other.UpgradeLight.activeSelf);
		// Re-enabling reads the saved purchase and shows the second sprite name.
		other.gameObject.SetActive(false);
		other.gameObject.SetActive(true);
		Assert.Equal("Unlocked", other.buttonBg.spriteName);
	}

	[Fact]
	public void DinosaurWearsTheChristmasHatAndDances()
	{
		GameSceneBuilder scene = MainScene(2);
		UIOtherAction other = Add<UIOtherAction>();
		Frame();
		Assert.False(other.christmasHat.activeSelf);
		other.ChristmasButtonClick();
		Assert.True(other.christmasHat.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("ChristmasHat", 0));
		// Putting the hat on saves ChristmasHat as 1 and sets ActionType to 7; the hat starts 0.5
		// up and is at 0 within 0.6 seconds.
		Assert.Equal(7, scene.Player.playerAni.GetInteger("ActionType"));
		Assert.Equal(0.5f, other.christmasHat.transform.localPosition.y);
		GameSceneBuilder.Run(0.6f);
		Assert.Equal(0f, other.christmasHat.transform.localPosition.y);
		other.ChristmasButtonClick();
		Assert.False(other.christmasHat.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("ChristmasHat", 0));
		// The second component is only there to read the saved flag at start; the check is still
		// made on the first component's hat.
		PlayerPrefs.SetInt("ChristmasHat", 1);
		Add<UIOtherAction>();
		Frame();
		Assert.True(other.christmasHat.activeSelf);
		scene.Ads.ShowBannerAds(TextAnchor.LowerCenter);
		// Starting the action hides the banner and loads DanceScene.
		other.StartAction();
		Assert.False(scene.Ads.IsBannerShown);
		Assert.Equal("DanceScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BackgroundShowsTheSavedChoiceAndTheDrawerOpensAndCloses()
	{
		UISelectBG select = Add<UISelectBG>();
		select.SpriteBG = Add<SpriteRenderer>();
		select.SpriteSet = new[] { new Sprite(), new Sprite(), new Sprite() };
		select.DefaultIndex = 1;
		select.DownButton = Add<UITexture>();
		select.TextureSet = new[] { new Texture(), new Texture() };
		select.UIMove = Add<Animator>();
		Frame();
		// With no BGIndex saved, DefaultIndex 1 picks the sprite.
		Assert.Same(select.SpriteSet[1], select.SpriteBG.sprite);
		// The index comes in as a string; "2" picks the third sprite and is saved as BGIndex.
		select.SelectBG("2");
		Assert.Same(select.SpriteSet[2], select.SpriteBG.sprite);
		Assert.Equal(2, PlayerPrefs.GetInt("BGIndex", 0));
		// ChangeState alternates: the first call shows texture 1 and sets Move, the second shows
		// texture 0 and sets Back.
		select.ChangeState();
		Assert.Same(select.TextureSet[1], select.DownButton.mainTexture);
		Assert.True(select.UIMove.GetBool("Move"));
		select.ChangeState();
		Assert.Same(select.TextureSet[0], select.DownButton.mainTexture);
		Assert.True(select.UIMove.GetBool("Back"));

		// BGIndex is still 2, so the dynamic picker loads the asset at SpritePath[2] and puts it
		// on the shared renderer.
		Sprite loaded = new Sprite();
		EngineHost.RegisterAsset("BG/2", loaded);
		UISelectBG dynamic = Add<UISelectBG>();
		dynamic.SpriteBG = select.SpriteBG;
		dynamic.IsDynamicLoading = true;
		dynamic.SpritePath = new[] { "BG/0", "BG/1", "BG/2" };
		Frame();
		Assert.Same(loaded, select.SpriteBG.sprite);
	}

	[Fact]
	public void GuideStepsThroughThenShowsTheBanner()
	{
		MobileAdsManager ads = Add<MobileAdsManager>();
		UIGuide guide = new GameObject("Guide").AddComponent<UIGuide>();
		guide.GuideButtons = Objects(3);
		guide.GuideText = Add<UILabel>();
		Frame();
		Assert.True(guide.GuideButtons[0].activeSelf);
		Assert.False(guide.GuideButtons[1].activeSelf);
		string first = guide.GuideText.text;
		// Each step shows only the next button and changes the text. After the third step on three
		// buttons, the guide hides itself and the banner shows.
		guide.NextStep();
		Assert.True(guide.GuideButtons[1].activeSelf);
		Assert.False(guide.GuideButtons[0].activeSelf);
		Assert.NotEqual(first, guide.GuideText.text);
		guide.NextStep();
		guide.NextStep();
		Assert.False(guide.gameObject.activeSelf);
		Assert.True(ads.IsBannerShown);
	}

	[Fact]
	public void MoreGamesOpensTheAddressAndClosesHalfASecondLater()
	{
		UIMoreGames more = Add<UIMoreGames>();
		Frame();
		more.ClickMoreApp("market://details?id=test");
		Assert.Equal("market://details?id=test", EngineHost.OpenedURL);
		// The close waits half a second: still active at 0.4 seconds, inactive at 0.6.
		more.CloseMoreApp();
		GameSceneBuilder.Run(0.4f);
		Assert.True(more.gameObject.activeSelf);
		GameSceneBuilder.Run(0.2f);
		Assert.False(more.gameObject.activeSelf);
	}

	[Fact]
	public void FullScreenMoreGamesTurnsPagesAndWraps()
	{
		UIFullScreenMore more = Add<UIFullScreenMore>();
		more.ScrollBarTag = Objects(3);
		more.scrollViewPanel = Add<UIPanel>();
		Frame();
		// A page is 480 wide; the clip offset moves by +480 and the panel's position by -480, so
		// the view stays put on screen.
		more.Next();
		Assert.Equal(480f, more.scrollViewPanel.clipOffset.x);
		Assert.Equal(-480f, more.scrollViewPanel.transform.localPosition.x);
		Assert.True(more.ScrollBarTag[1].activeSelf);
		Assert.False(more.ScrollBarTag[0].activeSelf);
		// Download opens the address for the page now shown, the second one.
		more.DownLoad();
		Assert.EndsWith("second", EngineHost.OpenedURL);
		// From the second page, two more steps wrap past the third back to offset 0, and Previous
		// from 0 wraps to 960.
		more.Next();
		more.Next();
		Assert.Equal(0f, more.scrollViewPanel.clipOffset.x);
		more.Previous();
		Assert.Equal(960f, more.scrollViewPanel.clipOffset.x);
		Assert.True(more.ScrollBarTag[2].activeSelf);
		Assert.False(more.ScrollBarTag[0].activeSelf);
		// The tags follow the offset after a frame, rounded to the nearest page: 300/480 is about
		// 0.63 and 700/480 about 1.46, both giving page 1.
		more.scrollViewPanel.clipOffset = new Vector2(300f, 0f);
		Frame();
		Assert.True(more.ScrollBarTag[1].activeSelf);
		Assert.False(more.ScrollBarTag[2].activeSelf);
		more.scrollViewPanel.clipOffset = new Vector2(700f, 0f);
		Frame();
		Assert.True(more.ScrollBarTag[1].activeSelf);
	}

	[Fact]
	public void RandomClipPicksEveryWholeNumberBelowTheLength()
	{
		Animator animator = Add<Animator>();
		RandomBehaviour random = new RandomBehaviour { ClipsLength = 3, StateName = "Clip" };
		bool[] seen = new bool[3];
		// Fifty entries into the state must set the Clip integer to each of 0, 1 and 2 at least
		// once.
		for (int i = 0; i < 50; i++) {
			animator.EnterState("idle", "Random", false, random);
			seen[animator.GetInteger("Clip")] = true;
		}
		Assert.All(seen, Assert.True);
	}

	[Fact]
	public void DressCoinsFollowTheSavedCountAndAdsPay()
	{
		MobileAdsManager ads = Add<MobileAdsManager>();
		PlayerPrefs.SetInt("GameCoins", 5);
		UIDress dress = Add<UIDress>();
		dress.CoinLabel = Add<UILabel>();
		dress.Panel_NoCoin = new GameObject("NoCoin");
		dress.AudioSet = Add<AudioSource>();
		Frame();
		// The label shows the saved coins and follows AddGameCoins at once, going from 5 to 8.
		Assert.Equal("5", dress.CoinLabel.text);
		PlayerPrefsKey.AddGameCoins(3);
		Assert.Equal("8", dress.CoinLabel.text);
		dress.ClickAddCoin();
		Assert.True(dress.Panel_NoCoin.activeSelf);
		dress.CloseAddCoin();
		Assert.False(dress.Panel_NoCoin.activeSelf);
		// Without a ready video, watching pays nothing; once one is ready, it pays 20, so 8
		// becomes 28.
		dress.WatchAds();
		Assert.Equal(8, PlayerPrefsKey.GetGameCoins());
		Advertisement.MakeReady("rewardedVideo");
		dress.WatchAds();
		Assert.Equal("28", dress.CoinLabel.text);
		// Going home uses the ready interstitial and loads GameScene.
		ads.IsInterstitialReady = true;
		dress.ClickBackToHome();
		Assert.False(ads.IsInterstitialReady);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void DressButtonsResetOnEnable()
	{
		UIDressButton buttons = new GameObject("Buttons").AddComponent<UIDressButton>();
		buttons.Buttons = new[] { Add<UIButton>(), Add<UIButton>() };
		// The null animator entry must not stop the enable step, which sets each button's sprite
		// to ButtonDown and disables the animators.
		buttons.ButtonsAni = new[] { Add<Animator>(), null };
		Frame();
		Assert.Equal("ButtonDown", buttons.Buttons[1].normalSprite);
		Assert.False(buttons.ButtonsAni[0].enabled);
	}

	[Fact]
	public void DressModelTurnsWithTheTouchUnlessOverUI()
	{
		PlayerDressRotate model = Add<PlayerDressRotate>();
		Frame();
		// A move of +30 along x turns the model by -30 degrees, so y reads 330. While
		// IsMouseOverUI is set, touches leave it there.
		EngineHost.Touch(TouchPhase.Moved, new Vector2(30f, 0f));
		Frame();
		Assert.Equal(330f, model.transform.rotation.eulerAngles.y, 2);
		PlayerPrefsKey.IsMouseOverUI = true;
		EngineHost.Touch(TouchPhase.Moved, new Vector2(30f, 0f));
		Frame();
		Assert.Equal(330f, model.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void GamesMenuLoadsAGameOrGoesHomeAfterAnAd()
	{
		MobileAdsManager ads = Add<MobileAdsManager>();
		UIGames games = Add<UIGames>();
		games.LoadingPanel = new GameObject("Loading");
		games.LoadingPanel.SetActive(false);
		// Starting the menu shows the banner and sets the time scale back to 1.
		Time.timeScale = 0f;
		Frame();
		Assert.True(ads.IsBannerShown);
		Assert.Equal(1f, Time.timeScale);
		// A pick made while the pointer is over UGUI is ignored; a pick made otherwise shows the
		// loading panel and loads the game within one second.
		PlayerPrefsKey.IsMouseOverUGUI = true;
		games.SelectGames("Fishing");
		Assert.False(games.LoadingPanel.activeSelf);
		PlayerPrefsKey.IsMouseOverUGUI = false;
		games.SelectGames("Fishing");
		Assert.True(games.LoadingPanel.activeSelf);
		GameSceneBuilder.Run(1f);
		Assert.Equal("Fishing", SceneManager.GetActiveScene().name);
		ads.IsInterstitialReady = true;
		// Escape uses the ready interstitial and returns to GameScene.
		EngineHost.KeyDown(KeyCode.Escape);
		Frame();
		Assert.False(ads.IsInterstitialReady);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
		// Destroying the menu hides the banner.
		Object.Destroy(games.gameObject);
		Frame();
		Assert.False(ads.IsBannerShown);
	}

	[Fact]
	public void LoadingBarFollowsTheLoadAndEndsFull()
	{
		UILoading loading = Add<UILoading>();
		loading.ProgressBar = Add<UIProgressBar>();
		// After three frames the bar sits between 0.01 and 0.9. It must reach exactly 1 within two
		// seconds, and WalkScene is then active.
		Frame();
		Frame();
		Frame();
		Assert.InRange(loading.ProgressBar.value, 0.01f, 0.9f);
		Assert.True(GameSceneBuilder.RunUntil(() => loading.ProgressBar.value == 1f, 2f));
		Assert.Equal("WalkScene", SceneManager.GetActiveScene().name);
	}
}
