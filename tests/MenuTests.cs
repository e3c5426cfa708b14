/*
 * Drives the menus of a freshly launched scene through taps at world coordinates, then checks
 * stored PlayerPrefs keys, the listener's mode, shop texts, animator flags and the lines printed
 * by service calls. Each test gets Game's own prefs file, fixed seed and captured console, so
 * printed text holds only that test's output. The taps rely on the menu's layout: the title
 * control is at (2.3, 4.5) and the retry spot at (0, -1). Options rows sit at y 1 for ships, 0 for
 * stages, -2 for video, more games and donate, -3 for achievements and leaderboard, and -4 for
 * music and sound, with -1.5 on the left and 1.5 on the right.
 */
using System;
using System.Linq;
using GooglePlayGames.Native;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Launch, the title and options screens, the shop and service buttons, quit, debug knobs, login
/// and small parts.
/// </summary>
public class MenuTests : Game
{
	static storeScript Shop { get { return Of<storeScript>(Scene.store); } }

	/// <summary>
	/// Purchases and rewards are checked in the stored count as well as on screen.
	/// </summary>
	static int Stars { get { return PlayerPrefs.GetInt("star"); } }

	/// <summary>Launch, then the control on the title: options, once the shop is filled.</summary>
	static void Options()
	{
		Launch();
		Tap(2.3f, 4.5f);
		Wait(0.3f);
	}

	[Fact]
	public void LaunchWritesDefaultsOnceStartsServicesAndShowsStoredSettings()
	{
		// Each of these keys is set to 1 before the first launch and must read 0 after it. The
		// keys model, stage, m1 and um must read 1.
		string[] zero = { "tut", "m2", "m3", "m4", "m11", "m12", "m13", "m14", "m99", "tres", "seis", "nove" };
		foreach (string k in zero) PlayerPrefs.SetInt(k, 1);
		Launch();
		foreach (string k in new[] { "model", "stage", "m1", "um" }) Assert.Equal(1, PlayerPrefs.GetInt(k));
		foreach (string k in zero) Assert.Equal(0, PlayerPrefs.GetInt(k));
		Assert.Contains("ReportProgress YOUR_THANKS_ACHIEVEMENT_ID", printed.ToString());
		Assert.Contains("Advertisement.Initialize YOUR_UNITY_ADS_GAME_ID", printed.ToString());
		// The donate id can be bought without error, while any other id throws UnityException.
		StoreInventory.BuyItem("donate_item_id");
		Assert.Throws<UnityException>(() => StoreInventory.BuyItem("other"));
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(0, Listener.mode);

		// A second launch with values already stored keeps model 12, stage 3 and m12. It also
		// passes musicOff and soundOff on to the animators' off flags.
		foreach (string k in new[] { "model", "m12", "musicOff", "soundOff" }) PlayerPrefs.SetInt(k, k == "model" ? 12 : 1);
		PlayerPrefs.SetInt("stage", 3);
		Launch();
		Assert.Equal(12, PlayerPrefs.GetInt("model"));
		Assert.Equal(3, PlayerPrefs.GetInt("stage"));
		Assert.Equal(1, PlayerPrefs.GetInt("m12"));
		Assert.True(Listener.musicAnimator.GetBool("off"));
		Assert.True(Listener.soundAnimator.GetBool("off"));
	}

	[Fact]
	public void OptionsOpenWithTheShopAndGoBackByEmptyTapControlOrRetry()
	{
		Launch();
		// Each pair is one way back from options: an empty tap, the title control again, or the
		// retry spot. Each must take mode 1 back to 0.
		foreach (var back in new[] { (2f, 3f), (2.3f, 4.5f), (0f, -1f) })
		{
			Tap(2.3f, 4.5f);
			Assert.Equal(1, Listener.mode);
			Wait(0.3f);
			// With no stars and fresh prefs, the shop shows 0 stars, with ship 1 and stage 1
			// selected.
			Assert.Equal("0 ship 1 selected stage 1 selected", Shop.stars.text + " " + Shop.ship.text + " " + Shop.stage.text);
			Tap(back.Item1, back.Item2);
			Assert.Equal(0, Listener.mode);
		}
	}

	[Fact]
	public void MusicAndSoundButtonsSwitchOffAndOnAndAreStored()
	{
		Options();
		djScript dj = Of<djScript>(Scene.dj);
		AudioSource[] tracks = { dj.stageA, dj.stageB, dj.boss };
		AudioSource effects = Of<AudioSource>(Scene.listener);
		Tap(-1.5f, -4f);
		Assert.Equal(1, PlayerPrefs.GetInt("musicOff"));
		Assert.True(Listener.musicAnimator.GetBool("off"));
		Assert.All(tracks, t => Assert.Equal(0f, t.volume));
		Tap(1.5f, -4f);
		Assert.Equal(1, PlayerPrefs.GetInt("soundOff"));
		Assert.True(Listener.soundAnimator.GetBool("off"));
		// The 0.6 s wait comes before music is switched back on. After it, the effects source is
		// not playing, and turning sound back on starts it again.
		Wait(0.6f);
		Tap(-1.5f, -4f);
		Assert.False(effects.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("musicOff"));
		Assert.False(Listener.musicAnimator.GetBool("off"));
		Assert.All(tracks, t => Assert.Equal(1f, t.volume));
		Tap(1.5f, -4f);
		Assert.Equal(0, PlayerPrefs.GetInt("soundOff"));
		Assert.False(Listener.soundAnimator.GetBool("off"));
		Assert.True(effects.isPlaying);
	}

	[Fact]
	public void ShipShopBuysForThirtyStarsRefusesWhenShortAndTakesAnOwnedShip()
	{
		PlayerPrefs.SetInt("star", 40);
		Options();
		// With 40 stars, the left tap shows ship 2 at 30 stars and the right tap buys it, leaving
		// 40 - 30 = 10. It stores m2 and model 2, but the player already in the scene keeps model
		// 1.
		Tap(-1.5f, 1f);
		Assert.Equal("ship 2 30 stars", Shop.ship.text);
		Tap(1.5f, 1f);
		Assert.Equal("10 ship 2 selected", Shop.stars.text + " " + Shop.ship.text);
		Assert.Equal("10", Player.starText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("m2"));
		Assert.Equal(2, PlayerPrefs.GetInt("model"));
		Assert.Equal(1, Player.model);
		Tap(-1.5f, 1f);
		// Ship 3 also costs 30 but only 10 stars are left, so the buy is refused: m3 stays 0 and
		// model stays 2.
		Tap(1.5f, 1f);
		Assert.Equal("10 ship 3 30 stars", Shop.stars.text + " " + Shop.ship.text);
		Assert.Equal(0, PlayerPrefs.GetInt("m3"));
		Assert.Equal(2, PlayerPrefs.GetInt("model"));
		// Seven more left taps from ship 3 bring the shop back to ship 1. That ship is owned, so
		// the right tap selects it at no cost.
		for (int i = 0; i < 7; i++) Tap(-1.5f, 1f);
		Tap(1.5f, 1f);
		Assert.Equal("10 ship 1 selected", Shop.stars.text + " " + Shop.ship.text);
		Assert.Equal(1, PlayerPrefs.GetInt("model"));
	}

	[Fact]
	public void ShipChosenOnTheGameOverScreenFliesAtOnce()
	{
		PlayerPrefs.SetInt("model", 1);
		PlayerPrefs.SetInt("m2", 1);
		Play();
		Player.life = 0; // in place of the last shell breaking
		Wait(0.3f);
		// Mode 4 is the game-over screen. There a ship choice changes the player's model at once,
		// not only the stored model.
		Assert.Equal(4, Listener.mode);
		Tap(-1.5f, 1f);
		Tap(1.5f, 1f);
		Assert.Equal(2, Player.model);
	}

	[Fact]
	public void StageSelectTakesAnOpenStageNotAClosedOneAndCountsAtOnceForAStartOrARetry()
	{
		// Stage 3 is stored and open, so moving past it reaches stage 6, which shows as locked
		// while stage 3 stays stored.
		foreach (string k in new[] { "model", "um", "tres" }) PlayerPrefs.SetInt(k, 1);
		PlayerPrefs.SetInt("stage", 3);
		Options();
		bgScript bg = Of<bgScript>(Scene.stage);
		SpriteRenderer sign = Listener.GetComponentInChildren<warningScript>().GetComponent<SpriteRenderer>();
		Tap(1.5f, 0f);
		Assert.Equal("stage 1 selected", Shop.stage.text);
		Assert.Equal(bg.c1, Camera.main.backgroundColor);
		Assert.False(bg.callTheBoss);
		Tap(-1.5f, 0f);
		Tap(1.5f, 0f);
		Assert.Equal("stage 3 selected", Shop.stage.text);
		Tap(-1.5f, 0f);
		Tap(1.5f, 0f);
		Assert.Equal("stage 6 locked", Shop.stage.text);
		Assert.Equal(3, PlayerPrefs.GetInt("stage"));
		// The first empty tap closes options and the second starts a game. After 1.3 s, the player
		// is on stage 3 with colour c3 and the warning sign on.
		Tap(2f, 3f);
		Tap(2f, 3f);
		Wait(1.3f);
		Assert.Equal(3, Player.levelIs());
		Assert.Equal(bg.c3, Camera.main.backgroundColor);
		Assert.True(sign.enabled);
		Wait(4f);
		Player.life = 0; // in place of the last shell breaking
		Wait(1.5f);
		// After game over, two left taps and a right tap select stage 1. The retry tap then
		// restarts at stage 1 with c1 and the sign off.
		Tap(-1.5f, 0f);
		Tap(-1.5f, 0f);
		Tap(1.5f, 0f);
		Assert.Equal("stage 1 selected", Shop.stage.text);
		Tap(0f, -1f);
		Wait(2f);
		Assert.Equal(1, Player.levelIs());
		Assert.Equal(bg.c1, Camera.main.backgroundColor);
		Assert.False(sign.enabled);
	}

	[Fact]
	public void VideoWatchedToTheEndGivesFiveStarsAndItsAchievementASkippedOneNothing()
	{
		Options();
		// The first video is not watched to the end, so no stars and no achievement follow.
		Tap(-1.5f, -2f);
		Assert.Equal(0, Stars);
		Assert.DoesNotContain("YOUR_VIDEO_ACHIEVEMENT_ID", printed.ToString());
		Advertisement.FinishNextAdForTest(); // in place of a viewer watching to the end
		Tap(-1.5f, -2f);
		Assert.Equal(5, Stars);
		Assert.Equal("5", Shop.stars.text);
		Assert.Contains("ReportProgress YOUR_VIDEO_ACHIEVEMENT_ID", printed.ToString());
	}

	[Fact]
	public void MoreGamesOpensTheStorePageAndReportsItsAchievement()
	{
		Options();
		Tap(0f, -2f);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=galsatro", printed.ToString());
		Assert.Contains("ReportProgress YOUR_GAMES_ACHIEVEMENT_ID", printed.ToString());
	}

	[Fact]
	public void DonateUnpaidGivesNothingPaidFiftyStarsAnotherItemOnlyLogs()
	{
		Options();
		Tap(1.5f, -2f);
		Assert.Contains("purchase of donate_item_id not paid", printed.ToString());
		Assert.Equal(0, Stars);
		StoreInventory.PayNextPurchaseForTest(); // in place of the buyer paying
		Tap(1.5f, -2f);
		Assert.Equal(50, Stars);
		Assert.Equal("50", Player.starText.text);
		// An item other than the donate id gives no stars and is only logged.
		Listener.onItemPurchased(new PurchasableVirtualItem("other"), "");
		Assert.Equal(50, Stars);
		Assert.Contains("COMPROU: other", printed.ToString());
	}

	[Fact]
	public void AchievButtonShowsAchievementsAndLeaderButtonTheLeaderboard()
	{
		Options();
		Tap(-1.5f, -3f);
		Assert.Contains("ShowAchievementsUI", printed.ToString());
		Assert.DoesNotContain("ShowLeaderboardUI", printed.ToString());
		Tap(0f, -3f);
		Assert.Contains("ShowLeaderboardUI YOUR_LEADERBOARD_ID", printed.ToString());
	}

	[Fact]
	public void EscapeQuits()
	{
		Launch();
		// A step without Escape leaves quit unset, so the quit follows the key, not the launch.
		Engine.Step();
		Assert.False(Engine.quitCalled);
		Engine.Key(KeyCode.Escape);
		Engine.Step();
		Assert.True(Engine.quitCalled);
	}

	[Fact]
	public void DebugKnobsRunTheirActionOnce()
	{
		Launch();
		// Each time the knob is set, one screenshot is taken, numbered from 0. The middle step
		// adds none, so the knob must clear itself after use.
		Listener.screenGrabIt = true;
		Engine.Step();
		Engine.Step();
		Listener.screenGrabIt = true;
		Engine.Step();
		Assert.Equal(new[] { "CaptureScreenshot screenshot0.png", "CaptureScreenshot screenshot1.png" },
			printed.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Capture")));

		// The boss knob turns the warning sign on, and the boss track is playing 3.3 s later.
		Listener.bossTest = true;
		Engine.Step();
		Assert.True(Listener.GetComponentInChildren<warningScript>().GetComponent<SpriteRenderer>().enabled);
		Wait(3.3f);
		Assert.True(Of<djScript>(Scene.dj).boss.isPlaying);

		fillerScript fs = Of<fillerScript>(Scene.filler);
		// With modeBeta 1, the fill bar's x scale is 0.8 after 0.3 s. whatToDo 1 sets bMove, and 6
		// clears it.
		fs.modeBeta = 1;
		Wait(0.3f);
		Assert.Equal(0.8f, fs.fillBar.transform.localScale.x);
		Animator a = Of<Animator>(Scene.filler);
		fs.whatToDo = 1;
		Engine.Step();
		Assert.True(a.GetBool("bMove"));
		fs.whatToDo = 6;
		Engine.Step();
		Assert.False(a.GetBool("bMove"));
		// A sum of 0 shows that both knobs reset after running.
		Assert.Equal(0, fs.modeBeta + fs.whatToDo);
	}

	[Fact]
	public void LoginShowsTheGoogleButton()
	{
		Launch();
		Assert.True(Of<loginScript>(Scene.login).Google.activeSelf);
	}

	[Fact]
	public void CenterTurnsToTheAngleAndBEnemyRecordsItsRotations()
	{
		Launch();
		Of<centerScript>(Scene.center).angleIt(90f);
		Assert.Equal(90f, Scene.center.transform.eulerAngles.z);
		// The pool is turned 90° before the game starts. sqrt(0.5) ≈ 0.7071 is the z part of a 90°
		// turn: FromZ gives sin(90·π/360) = sin(π/4). An lRot of 0 is the z part of no turn.
		Scene.pool.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		Tap(2f, 3f);
		Wait(2.3f);
		bEnemyScript b = Of<bEnemyScript>(Of<poolScript>(Scene.pool).enemies[0]);
		Assert.Equal(Math.Sqrt(0.5), b.cRot, 3);
		Assert.Equal(0.0, b.lRot, 3);
	}

	[Fact]
	public void UnsupportedAppStateClientThrowsItsMessageOnEachCallAndRefusesNull()
	{
		var client = new UnsupportedAppStateClient("no app state");
		// Each call throws NotImplementedException carrying the constructor's message. A null
		// message is refused with ArgumentNullException.
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[1], null)).Message);
		Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
	}
}
