/*
 * Drives the game the way a player does, with taps, tilt and game time, and checks the results in
 * pool objects, player fields, PlayerPrefs, audio sources and scene transforms. The helpers look
 * up scene components, step frames until a condition holds, place pool objects on the ship the way
 * the pool releases them, and count newly fired shots. A test first sets the PlayerPrefs keys that
 * the start reads, then calls Play or Launch. It may call them again, and prefs and player fields
 * carry over between those calls, so the order of calls within a test matters.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Play and the rules it rests on, driven as the start drives the game: taps, tilt and game time;
/// pool objects are only put in place as the game puts them.
/// </summary>
public class PlayTests : Game
{
	/// <summary>
	/// Each of these getters calls Of again on every read instead of caching, so it always resolves
	/// against the scene as it is at that moment.
	/// </summary>
	static poolScript Pool { get { return Of<poolScript>(Scene.pool); } }

	static djScript Dj { get { return Of<djScript>(Scene.dj); } }

	static bgScript Bg { get { return Of<bgScript>(Scene.stage); } }

	static Transform Ship { get { return Scene.player.transform; } }

	/// <summary>
	/// Filters on activeSelf, so an object counts as out while its own flag is set, whatever its
	/// parent does. For pools this means released and not yet returned.
	/// </summary>
	static GameObject[] Out(GameObject[] pool) { return pool.Where(g => g.activeSelf).ToArray(); }

	/// <summary>
	/// Matches the exact object name across every active object, so it finds effects that are
	/// spawned rather than pooled, such as "death", "boom" and "asteroid".
	/// </summary>
	static bool Shows(string name) { return Engine.ActiveObjects.Any(o => o.name == name); }

	/// <summary>Runs frames until the condition holds; false if it does not within the time.</summary>
	static bool Until(Func<bool> done, float seconds = 20f)
	{
		// The condition is checked before the deadline, so a condition already true returns at
		// once without a step. A condition that becomes true on the last frame still counts. The
		// deadline is fixed once: with seconds 1.5 at time 10, it steps until the condition holds
		// or time reaches 11.5.
		for (double end = Engine.time + seconds; !done(); Engine.Step())
			if (Engine.time >= end) return false;
		return true;
	}

	/// <summary>A game at a stored start stage.</summary>
	static void PlayAt(int stage)
	{
		// Forces model 1 on every run started here, because a test in this class stores model 11
		// and prefs would otherwise carry it over.
		PlayerPrefs.SetInt("model", 1);
		PlayerPrefs.SetInt("stage", stage);
		Play();
	}

	/// <summary>Until the first enemy reaches its lane and lets the ship fall.</summary>
	static void Arrive() { Assert.True(Until(() => !Player.waitFall)); }

	/// <summary>A pool object released where the ship is, as the pool releases it, for one frame.</summary>
	static void Catch(GameObject g)
	{
		// The position is set before activation, so the object's first active frame is already on
		// the ship. The single step lets the collision register.
		g.transform.position = Ship.position;
		g.SetActive(true);
		Engine.Step();
	}

	/// <summary>A shot of the pool fired at the ship, then a frame for the physics to see it gone.</summary>
	static void Hit()
	{
		// Callers read health and life right after this returns, which is why both frames are
		// spent here.
		Pool.shotOneRelease(Ship.position);
		Engine.Step();
		Engine.Step();
	}

	/// <summary>A tap where no rising orb, star or item can be (they keep within x ±2.75).</summary>
	static void TapAside() { Tap(-2.78f, 4.6f); }

	/// <summary>
	/// Sets both life and shell health to 1 first, so the single Hit ends the run instead of only
	/// wearing the shell.
	/// </summary>
	static void LastLife()
	{
		Player.life = 1;
		Player.shellScript.health = 1;
		Hit();
	}

	/// <summary>Stars dropped in the bottom lane, out or caught at once by the ship there.</summary>
	static int Dropped() { return PlayerPrefs.GetInt("star") + Out(Pool.stars).Count(s => Math.Abs(s.transform.position.y + 4f) < 0.2f); }

	/// <summary>
	/// Takes the first active orb, which need not be the one just released, since the start also
	/// puts orbs out. The 0.3 s wait lets the bar settle, and rounding to three places lets a value
	/// such as 0.8 compare exactly.
	/// </summary>
	static float Orb()
	{
		Pool.energyRelease();
		Catch(Out(Pool.energies)[0]);
		Wait(0.3f);
		return (float)Math.Round(Of<fillerScript>(Scene.filler).fillBar.transform.localScale.x, 3);
	}

	/// <summary>
	/// Three Play calls in a row show that the tutorial appears on the first two starts and not the
	/// third, so a count kept across starts decides it. Between 2.1 s and 2.3 s the first wave, a
	/// single model 0 enemy, comes out after the three orbs.
	/// </summary>
	[Fact]
	public void StartTapPlaysMusicShowsTheTutorialTwiceAndReleasesWaveAndOrbs()
	{
		Play();
		Assert.Equal(2, Listener.mode);
		Assert.True(Dj.stageA.isPlaying);
		Assert.True(Scene.tutorial.activeSelf);
		Wait(2.1f);
		Assert.Empty(Out(Pool.enemies));
		Assert.Equal(3, Out(Pool.energies).Length);
		Wait(0.2f);
		Assert.Equal(0, Of<enemyScript>(Out(Pool.enemies).Single()).model);
		Play();
		Assert.True(Scene.tutorial.activeSelf);
		Play();
		Assert.False(Scene.tutorial.activeSelf);
	}

	/// <summary>
	/// A full tilt moves 0.24 in one frame and banks the inner ship to -19.2 degrees with direction
	/// 1. A tilt of -0.2 then moves 0.1 back and gives direction 2. Model 11 instead flips the
	/// ship's x scale to -1, with no bank and direction 0.
	/// </summary>
	[Fact]
	public void TiltMovesByTheClampedStepBanksOrTurnsTheShip()
	{
		Play();
		Transform zShip = Of<padScript>(Scene.pad).zShip.transform;
		Engine.Tilt(1f);
		Engine.Step();
		Assert.Equal(0.24f, Ship.position.x, 4);
		Assert.Equal(-19.2f, zShip.eulerAngles.z, 3);
		Assert.Equal(1, Player.playerDirection.GetInteger("direction"));
		Engine.Tilt(-0.2f);
		Engine.Step();
		Assert.Equal(0.14f, Ship.position.x, 4);
		Assert.Equal(2, Player.playerDirection.GetInteger("direction"));
		Engine.Tilt(0f);
		Engine.Step();
		Assert.Equal(0, Player.playerDirection.GetInteger("direction"));
		PlayerPrefs.SetInt("model", 11);
		Play();
		Engine.Tilt(-1f);
		Engine.Step();
		Assert.Equal(-0.24f, Ship.position.x, 4);
		Assert.Equal(-1f, Ship.localScale.x);
		Assert.Equal(0f, Of<padScript>(Scene.pad).zShip.transform.eulerAngles.z);
		Assert.Equal(0, Player.playerDirection.GetInteger("direction"));
	}

	/// <summary>
	/// The tap made before the enemy arrives leaves gravityInfluence at 0, so taps do not count
	/// while waitFall holds. Once the enemy has landed at (0, -4, 0), a second of full right tilt
	/// carries it to x between 1 and 2.4 after the ship.
	/// </summary>
	[Fact]
	public void WaveGlidesIntoItsLaneThenLetsTheShipFallAndFollowsIt()
	{
		Play();
		Wait(2.3f);
		Transform enemy = Out(Pool.enemies).Single().transform;
		Tap(2f, 3f);
		Assert.Equal(0, Player.gravityInfluence);
		Arrive();
		Assert.Equal(new Vector3(0f, -4f, 0f), enemy.position);
		Engine.Tilt(1f);
		Wait(1f);
		Assert.InRange(enemy.position.x, 1f, 2.4f);
	}

	/// <summary>
	/// Start stage 3 is a boss level. At 1.3 s the sign shows, the stage track is mid-fade and no
	/// enemy is out. By 4.3 s the sign is gone, the stage track has stopped and a model 2 enemy is
	/// out. The boss track follows within a second.
	/// </summary>
	[Fact]
	public void BossLevelWarnsFadesTheStageMusicAndCallsTheBoss()
	{
		PlayAt(3);
		SpriteRenderer sign = Scene.listener.GetComponentInChildren<warningScript>().GetComponent<SpriteRenderer>();
		Wait(1.3f);
		Assert.True(sign.enabled);
		Assert.InRange(Dj.stageA.volume, 0.1f, 0.9f);
		Assert.Empty(Out(Pool.enemies));
		Wait(3f);
		Assert.False(sign.enabled);
		Assert.False(Dj.stageA.isPlaying);
		Assert.Equal(2, Of<enemyScript>(Out(Pool.enemies).Single()).model);
		Assert.False(Dj.boss.isPlaying);
		Wait(1f);
		Assert.True(Dj.boss.isPlaying);
	}

	/// <summary>
	/// Each enemy becomes its model number and a letter: m for midSet, c when not zoned, otherwise
	/// r or l by side. The codes are sorted so release order does not matter. For example, stage 4
	/// expects one model 0 enemy set mid and one centred model 4 enemy.
	/// </summary>
	[Fact]
	public void EachLevelReleasesTheWaveStageCreatorLists()
	{
		string[] waves = { "0c", "4c", "2c", "0m 4c", "0l 0r", "3c", "4l 4r", "0m 4l 4r", "5c" };
		for (int level = 1; level <= 9; level++)
		{
			PlayAt(level);
			Assert.True(Until(() => Out(Pool.enemies).Any(), 6f));
			Assert.Equal(waves[level - 1], string.Join(" ", Out(Pool.enemies).Select(g => Of<enemyScript>(g))
				.Select(e => e.model + (e.midSet ? "m" : !e.zoned ? "c" : e.zoneRight ? "r" : "l")).OrderBy(s => s)));
		}
	}

	[Fact]
	public void EnemyShotsRiseWeaveCycleColoursAndSlowDownWithTheClock()
	{
		PlayAt(2);
		// A high life keeps the run going if shots reach the ship during the long waits below.
		Player.life = 99;
		Assert.True(Until(() => Out(Pool.shotsTwo).Any()));
		Transform shot = Out(Pool.shotsTwo).Single().transform;
		SpriteRenderer look = shot.GetComponent<SpriteRenderer>();
		Engine.Tilt(1f);
		Wait(0.3f);
		float[] dx = new float[20];
		Color before = look.color;
		// Over 20 frames each shot rises exactly 0.15 a frame while its x swings both ways and its
		// colour changes.
		for (int i = 0; i < 20; i++)
		{
			float x = shot.position.x, y = shot.position.y;
			Engine.Step();
			Assert.Equal(0.15f, shot.position.y - y, 3);
			dx[i] = shot.position.x - x;
		}
		Assert.Contains(dx, d => d > 0f);
		Assert.Contains(dx, d => d < 0f);
		Assert.NotEqual(before, look.color);
		Assert.True(Until(() => shot.position.y > 5.3f, 3f));
		Wait(0.1f);
		Assert.False(shot.gameObject.activeSelf);
		// Counts shots over 6.8 s at normal speed, then again after items[1] sets UniversalSpeed
		// to 0.5. The second count falls from 7–9 to 1–3, and the rise per frame halves from 0.15
		// to 0.075.
		int normal = Fired(6.8f);
		Catch(Pool.items[1]);
		Assert.Equal(0.5f, Player.UniversalSpeed);
		Wait(1f);
		int slow = Fired(6.8f);
		Assert.InRange(normal, 7, 9);
		Assert.InRange(slow, 1, 3);
		shot = Out(Pool.shotsTwo).Last().transform;
		float from = shot.position.y;
		Engine.Step();
		Assert.Equal(0.075f, shot.position.y - from, 3);
	}

	/// <summary>
	/// Tapping after arrival sets gravityInfluence to 4 and shakes the meter through both its bool
	/// and its trigger. The enemy in the lane dies within 1.5 s with a death effect, one dropped
	/// star and a score of 1. On stage 9, after the boss falls, no boss shot reaches below y -5.5.
	/// </summary>
	[Fact]
	public void FallKillsTheEnemyInItsLaneWithAnEffectAStarAndAPoint()
	{
		Play();
		Arrive();
		GameObject enemy = Out(Pool.enemies).Single();
		Tap(2f, 3f);
		Assert.Equal(4, Player.gravityInfluence);
		Animator meter = Of<Animator>(Scene.filler);
		Assert.True(meter.GetBool("bShake"));
		Assert.Equal("shake", meter.lastTrigger);
		Assert.True(Until(() => !enemy.activeSelf, 1.5f));
		Assert.True(Shows("death"));
		Assert.Equal(1, Dropped());
		Assert.Equal(1, Player.scoreIS());
		PlayAt(9);
		Arrive();
		GameObject boss = Out(Pool.enemies).Single();
		Player.life = 99;
		// The ship lands just after the boss's fan volley, before its second fan is due.
		Wait(4.82f);
		Tap(2f, 3f);
		Assert.True(Until(() => !boss.activeSelf, 1.5f));
		Assert.False(Until(() => Out(Pool.shotsOne).Any(s => s.transform.position.y < -5.5f), 0.2f));
	}

	/// <summary>
	/// Reaching zone -6 clears shots on the next frame, even one released then, and removes the
	/// asteroid. "tres" changes from 0 to 1 one frame after level 3 begins. The new stage sits at y
	/// 7 with colour c2, the ship is back at (0, 2, 0) in zone 0, and a model 2 enemy comes out.
	/// </summary>
	[Fact]
	public void ClimbClearsShotsAndAsteroidsRaisesTheStageOpensTheNextAndBringsItsWave()
	{
		PlayAt(2);
		Arrive();
		Assert.True(Shows("asteroid"));
		Tap(2f, 3f);
		Assert.True(Until(() => Player.zone == -6, 1.5f));
		Pool.shotOneRelease(new Vector3(-2f, -2f, 0f));
		Engine.Step();
		Assert.Empty(Out(Pool.shotsOne));
		Assert.False(Shows("asteroid"));
		Assert.Equal(0, PlayerPrefs.GetInt("tres"));
		Assert.True(Until(() => Player.levelIs() == 3, 3f));
		Engine.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("tres"));
		Assert.Equal(7f, Scene.stage.transform.position.y);
		Assert.Equal(Bg.c2, Camera.main.backgroundColor);
		Assert.Equal(new Vector3(0f, 2f, 0f), Ship.position);
		Assert.Equal(0, Player.zone);
		Assert.True(Until(() => Out(Pool.enemies).Any(), 5f));
		Assert.Equal(2, Of<enemyScript>(Out(Pool.enemies).Single()).model);
	}

	/// <summary>
	/// Beating the boss with life at 1 gives 5 points, drops 3 stars and puts items[3] out. The
	/// boss track fades after about a second, and a second after level 4 begins the stage tracks
	/// take over, with stageB at full volume.
	/// </summary>
	[Fact]
	public void BossBeatenOnTheLastLifeDropsStarsAndALifeThenItsMusicFadesToTheStageMusic()
	{
		PlayAt(3);
		Arrive();
		GameObject boss = Out(Pool.enemies).Single();
		Assert.True(Dj.boss.isPlaying);
		Player.life = 1;
		Tap(2f, 3f);
		Assert.True(Until(() => !boss.activeSelf, 1.5f));
		Assert.Equal(5, Player.scoreIS());
		Assert.Equal(3, Dropped());
		Assert.True(Pool.items[3].activeSelf);
		Wait(1f);
		Assert.InRange(Dj.boss.volume, 0.1f, 0.9f);
		Assert.True(Until(() => Player.levelIs() == 4, 3f));
		Wait(1f);
		Assert.False(Dj.boss.isPlaying);
		Assert.True(Dj.stageA.isPlaying);
		Assert.Equal(1f, Dj.stageB.volume);
	}

	[Fact]
	public void BackgroundColoursStepAroundTheRing()
	{
		// Launch is used instead of Play. Setting nextColor once per step moves the camera one
		// colour along. The index i % 9 makes the ninth step wrap back to c1, and after that full
		// turn the back layers show c2, c3 and c2.
		Launch();
		bgScript bg = Bg;
		Color[] ring = { bg.c1, bg.c2, bg.c3, bg.c4, bg.c5, bg.c6, bg.c7, bg.c8, bg.c9 };
		for (int i = 1; i <= 9; i++)
		{
			bg.nextColor = true;
			Engine.Step();
			Assert.Equal(ring[i % 9], Camera.main.backgroundColor);
		}
		Assert.Equal(bg.c2, bg.backBack.GetComponent<SpriteRenderer>().color);
		Assert.Equal(bg.c3, bg.back1.GetComponent<SpriteRenderer>().color);
		Assert.Equal(bg.c2, bg.back2.GetComponent<SpriteRenderer>().color);
	}

	/// <summary>
	/// On the second stage, once an orb is caught a tap no longer makes the ship fall and the hint
	/// stays hidden. Four more orbs fill the meter. Then the hint shows, the screen colour is c0,
	/// the meter moves, the bar colour changes every frame, and a tap falls with gravityInfluence
	/// 4.
	/// </summary>
	[Fact]
	public void OrbsFillTheMeterUntilItCyclesColoursLightsTheHintShowsTheViewAndMoves()
	{
		Play();
		Arrive();
		Tap(2f, 3f);
		Assert.True(Until(() => Player.levelIs() == 2, 4f));
		Arrive();
		fillerScript meter = Of<fillerScript>(Scene.filler);
		Assert.Equal(0.8f, Orb());
		Tap(2f, 3f);
		Assert.Equal(0, Player.gravityInfluence);
		Assert.False(Player.vds.activeSelf);
		for (int i = 0; i < 4; i++) Orb();
		Assert.True(Player.vds.activeSelf);
		Assert.Equal(meter.c0, meter.touchScream.color);
		Assert.True(Of<Animator>(Scene.filler).GetBool("bMove"));
		SpriteRenderer bar = meter.fillBar.GetComponent<SpriteRenderer>();
		Color now = bar.color;
		Engine.Step();
		Assert.NotEqual(now, bar.color);
		Tap(2f, 3f);
		Assert.Equal(4, Player.gravityInfluence);
	}

	[Fact]
	public void MeterStepsAreEightSixFourThreeTenthsThenFull()
	{
		Play();
		Arrive();
		Tap(2f, 3f);
		Wait(1f);
		// Select is lazy, so Assert.Equal enumerates it and calls Orb five times in order. Each
		// call reads the bar after one more orb.
		Assert.Equal(new[] { 0.8f, 0.6f, 0.4f, 0.3f, 1f }, Enumerable.Range(0, 5).Select(i => Orb()));
	}

	[Fact]
	public void ShipStopsAtTheEdgeTheCameraAspectSets()
	{
		// Aspect is set after each Launch, so the edge is worked out during play. For aspect 0.75
		// the ship stops 0.01 inside x 3.5 on the right, and on the left it stops within 0.06 of
		// -3.5.
		foreach (var (aspect, edge) in new[] { (0.75f, 3.5f), (0.625f, 3f), (0.5625f, 2.5f) })
		{
			Launch();
			Camera.main.aspect = aspect;
			Engine.Tilt(1f);
			Wait(1f);
			Assert.Equal(edge - 0.01f, Ship.position.x, 4);
			Engine.Tilt(-1f);
			Wait(1.5f);
			Assert.InRange(Ship.position.x, -edge, 0.06f - edge);
		}
	}

	[Fact]
	public void RisingStarCaughtAddsToTheStarCountShown()
	{
		Play();
		// The star is picked before release on the assumption that starRelease uses the first
		// inactive star. The shown count stays "0" until the catch.
		GameObject star = Pool.stars.First(g => !g.activeSelf);
		Pool.starRelease(Vector3.zero);
		Assert.Equal("0", Player.starText.text);
		Assert.True(Until(() => PlayerPrefs.GetInt("star") == 1, 2f));
		Assert.Equal("1", Player.starText.text);
		Assert.False(star.activeSelf);
	}

	[Fact]
	public void PowerUpsShieldSlowAndDrawStarsForTenSecondsHeldByThePause()
	{
		Play();
		// Catching items 0 to 2 turns on shield, magnet and slow together, and their ten seconds
		// start at caught. With the shield, a hit keeps health at 3 and plays hitBubble. The
		// magnet draws a star released at x 1.5 to between 0.5 and 1 within half a second.
		for (int i = 0; i < 3; i++) Catch(Pool.items[i]);
		double caught = Engine.time;
		Assert.True(Player.shielded && Player.magnetized && Player.bubble.gameObject.activeSelf);
		Assert.Equal(0.5f, Player.UniversalSpeed);
		Hit();
		Assert.Equal(3, Player.shellScript.health);
		Assert.Equal(Player.bubble.hitBubble, Of<AudioSource>(Scene.dj).lastOneShot);
		Pool.starRelease(new Vector3(1.5f, -2f, 0f));
		GameObject star = Out(Pool.stars).Single(g => g.transform.position.y > -3f);
		Wait(0.5f);
		Assert.InRange(star.transform.position.x, 0.5f, 1f);
		// The ship is paused for about 5 s here. The bubble is steady at caught + 12.5 and is
		// still active and flickering at caught + 14.5, so paused time does not count toward the
		// ten seconds.
		Tap(2.3f, 4.5f);
		Wait(5f);
		Tap(2f, 3f);
		SpriteRenderer bubble = Player.bubble.GetComponent<SpriteRenderer>();
		Wait((float)(caught + 12.5 - Engine.time));
		Color now = bubble.color;
		Wait(0.2f);
		Assert.Equal(now, bubble.color);
		Wait((float)(caught + 14.5 - Engine.time));
		Assert.True(Player.shielded && Player.magnetized);
		Assert.Equal(0.5f, Player.UniversalSpeed);
		now = bubble.color;
		Wait(0.1f);
		Assert.NotEqual(now, bubble.color);
		// The shield ends first, with a boom and the bubble hidden. Within 0.1 s the magnet and
		// clock are off and speed is back to 1.
		Assert.True(Until(() => !Player.shielded, 1f));
		Assert.True(Shows("boom"));
		Assert.False(Player.bubble.gameObject.activeSelf);
		Wait(0.1f);
		Assert.False(Player.magnetized || Player.clock.gameObject.activeSelf);
		Assert.Equal(1f, Player.UniversalSpeed);
	}

	[Fact]
	public void HitsShakeTheScreenAndWearTheShellUntilALifeGoes()
	{
		// Each hit takes one from a shell health of 3 and shakes the stage to x -0.05. The third
		// hit costs a life from 3 to 2 and resets the shell to 3.
		Play();
		Hit();
		Assert.Equal(2, Player.shellScript.health);
		Assert.Equal(-0.05f, Scene.stage.transform.position.x);
		Assert.Empty(Out(Pool.shotsOne));
		Hit();
		Hit();
		Assert.Equal(2, Player.life);
		Assert.Equal(3, Player.shellScript.health);
	}

	[Fact]
	public void LastLifeLostDarkensAndShowsTheGameOverScreenWithScoresAndShop()
	{
		// After the last life, game over is mode 4 within a second. The sky is near black (channel
		// sum under 0.2), the screen is at full scale, the new best of 1 is stored and reported,
		// and stars caught during game over are not added.
		Play();
		Arrive();
		Tap(2f, 3f);
		Assert.True(Until(() => Player.levelIs() == 2, 4f));
		LastLife();
		Assert.Equal(0, Player.life);
		Wait(1f);
		Assert.Equal(4, Listener.mode);
		Color sky = Camera.main.backgroundColor;
		Assert.True(sky.r + sky.g + sky.b < 0.2f, sky.ToString());
		Transform screen = Scene.gameOverScreen.transform;
		Assert.Equal(1f, screen.localScale.x, 3);
		Animator pictures = Of<Animator>(Scene.gameOverScreen);
		Assert.True(pictures.values.ContainsKey("rando"));
		Assert.True(pictures.GetBool("record"));
		gameOver texts = Of<gameOver>(Scene.gameOverScreen);
		Assert.Equal("now:1", texts.scoreRecent.text);
		Assert.Equal("best:1", texts.scoreBest.text);
		Assert.Equal(1, PlayerPrefs.GetInt("score"));
		Assert.Contains("ReportScore 1", printed.ToString());
		Assert.Equal("ship 1 selected", Of<storeScript>(Scene.store).ship.text);
		int stars = PlayerPrefs.GetInt("star");
		Catch(Pool.stars.First(g => !g.activeSelf));
		Assert.Equal(stars, PlayerPrefs.GetInt("star"));
	}

	[Fact]
	public void RetryClearsEnemiesRebuildsTheStageAndStartsANewRun()
	{
		// Tapping aside 1.5 s after the last life restarts at mode 2 with 3 lives. Within 0.6 s
		// the screen, stage, back layer, colour and level are all reset, and one model 0 enemy is
		// out.
		Play();
		Arrive();
		Tap(2f, 3f);
		Assert.True(Until(() => Player.levelIs() == 2, 4f));
		Arrive();
		LastLife();
		Wait(1.5f);
		TapAside();
		Assert.Equal(2, Listener.mode);
		Assert.Equal(3, Player.life);
		Wait(0.6f);
		Assert.Equal(0f, Scene.gameOverScreen.transform.localScale.x, 3);
		Assert.Equal(0f, Scene.stage.transform.position.y);
		Assert.Equal(-12f, Bg.back2.transform.position.y);
		Assert.Equal(Bg.c1, Camera.main.backgroundColor);
		Assert.Equal(1, Player.levelIs());
		Assert.Equal("0", string.Join(" ", Out(Pool.enemies).Select(g => Of<enemyScript>(g).model)));
	}

	[Fact]
	public void RetryWaitsForTheScreenAndATapTwiceRestartsOnce()
	{
		Play();
		Arrive();
		LastLife();
		// A tap straight after the last life leaves mode at 4, so retry waits for the screen. Two
		// raw taps queued before a single step, then one more tap, still give a single wave and
		// leave "tut" at 1.
		TapAside();
		Assert.Equal(4, Listener.mode);
		Wait(1.5f);
		Engine.Tap(-2.78f, 4.6f);
		Engine.Tap(0f, -1f);
		Engine.Step();
		Tap(0f, -1f);
		Wait(0.5f);
		Assert.Single(Out(Pool.enemies));
		Assert.Equal(1, PlayerPrefs.GetInt("tut"));
	}

	[Fact]
	public void ControlPausesShipEnemiesShotsItemsAndMusicUntilATap()
	{
		Play();
		Arrive();
		// Besides the ship there is one enemy, one released shot and one star from stars after the
		// first active one, which makes four. All hold their positions for a second of pause, and
		// each moves within 0.2 s of the resume tap.
		Pool.shotOneRelease(new Vector3(-2f, -3f, 0f));
		Pool.starRelease(new Vector3(-1.5f, -3f, 0f));
		Engine.Tilt(1f);
		Wait(0.2f);
		Tap(2.3f, 4.5f);
		Assert.True(Player.paused);
		Transform[] moving = Out(Pool.enemies).Concat(Out(Pool.shotsOne)).Concat(Out(Pool.stars).Skip(1)).Select(g => g.transform).Append(Ship).ToArray();
		Assert.Equal(4, moving.Length);
		Vector3[] at = moving.Select(t => t.position).ToArray();
		Wait(1f);
		Vector3[] held = moving.Select(t => t.position).ToArray();
		Assert.False(Dj.stageA.isPlaying);
		Tap(2f, 3f);
		Wait(0.2f);
		Assert.All(moving, t => Assert.NotEqual(held[Array.IndexOf(moving, t)], t.position));
		// A stageA time above 5 s shows the track resumed from where it was instead of restarting
		// from zero.
		Assert.True(Dj.stageA.isPlaying && Dj.stageA.time > 5f);
		Assert.Equal(at, held);
	}

	[Fact]
	public void PauseHoldsAndResumesOnlyTheTracksThatWerePlaying()
	{
		// About 6.5 s into stage 3 the boss track plays. Pausing holds its time exactly, and after
		// the resume a second of play adds about one second, while neither stage track restarts.
		PlayAt(3);
		Wait(6.5f);
		Assert.True(Dj.boss.isPlaying);
		Tap(2.3f, 4.5f);
		float at = Dj.boss.time;
		Wait(1f);
		Assert.False(Dj.boss.isPlaying);
		Assert.Equal(at, Dj.boss.time);
		Tap(2f, 3f);
		Wait(1f);
		Assert.True(Dj.boss.isPlaying);
		Assert.InRange(Dj.boss.time - at, 0.9f, 1.1f);
		Assert.False(Dj.stageA.isPlaying || Dj.stageB.isPlaying);
	}

	[Fact]
	public void AsteroidRisesDriftsBreaksUnderAShotAndGoesAboveTheScreen()
	{
		// The asteroid is out by 5.2 s. Each second it rises 0.25 to 0.5 and moves 0.015 toward x
		// 0. A shot at its big part shows both small parts, hides the big sprite and spawns a
		// boom, and the rock is gone within 60 s.
		Play();
		Wait(5.2f);
		GameObject rock = Engine.ActiveObjects.Single(o => o.name == "asteroid");
		asteroidScript parts = Of<asteroidScript>(rock);
		Vector3 from = rock.transform.position;
		Wait(1f);
		Assert.InRange(rock.transform.position.y - from.y, 0.25f, 0.5f);
		Assert.Equal(Math.Abs(from.x) - 0.015f, Math.Abs(rock.transform.position.x), 3);
		Pool.shotOneRelease(parts.bigPart.transform.position);
		Wait(0.1f);
		Assert.True(parts.smallA.activeSelf && parts.smallB.activeSelf);
		Assert.False(parts.bigPart.GetComponent<SpriteRenderer>().enabled);
		Assert.True(Shows("boom"));
		Assert.True(Until(() => !rock, 60f));
		Assert.True(rock.transform.position.y > 5.5f);
	}

	[Fact]
	public void StageTracksFollowEachOtherAndFollowTheMusicSetting()
	{
		// stageB starts between 249.5 s and 249.7 s while stageA is still playing. The volume sums
		// work because AudioSource volume ranges from 0 to 1: a sum of 0 means every track is
		// muted, and a sum of 3 means each one is back at 1.
		Play();
		Wait(249.5f);
		Assert.False(Dj.stageB.isPlaying);
		Wait(0.2f);
		Assert.True(Dj.stageA.isPlaying && Dj.stageB.isPlaying);
		PlayerPrefs.SetInt("musicOff", 1);
		Engine.Step();
		Assert.Equal(0f, Dj.stageA.volume + Dj.stageB.volume + Dj.boss.volume);
		PlayerPrefs.SetInt("musicOff", 0);
		Engine.Step();
		Assert.Equal(3f, Dj.stageA.volume + Dj.stageB.volume + Dj.boss.volume);
	}

	[Fact]
	public void EffectsRemoveOrHideThemselvesWhenDone()
	{
		// The spawned death and boom effects and the activated burst are still present at 0.4 s
		// and gone by 0.6 s. cleanMe stops the sparks and hides the burst at once, without
		// waiting.
		Launch();
		GameObject death = GameObject.Instantiate(Of<enemyScript>(Pool.enemies[0]).death, Vector3.zero, Quaternion.identity);
		GameObject boom = GameObject.Instantiate(Of<bulletsAndRayScript>(Pool.shotsOne[0]).myBoom, Vector3.zero, Quaternion.identity);
		GameObject burst = Scene.burst;
		ParticleSystem sparks = Of<ParticleSystem>(burst);
		Assert.False(burst.activeSelf);
		burst.SetActive(true);
		Wait(0.4f);
		Assert.True(death && boom && burst.activeSelf);
		Wait(0.2f);
		Assert.False(death || boom || burst.activeSelf);
		burst.SetActive(true);
		Engine.Step();
		Of<burstScript>(burst).cleanMe();
		Assert.False(sparks.isPlaying || burst.activeSelf);
	}

	/// <summary>Shots of the pool newly out in the time.</summary>
	static int Fired(float seconds)
	{
		// Each step compares the active shots before and after it. Only newly active shots are
		// counted, so shots already in flight do not count again.
		int count = 0;
		for (double end = Engine.time + seconds; Engine.time < end;)
		{
			var before = Out(Pool.shotsTwo);
			Engine.Step();
			count += Out(Pool.shotsTwo).Except(before).Count();
		}
		return count;
	}
}
