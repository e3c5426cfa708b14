/*
 * Builds the whole scene in code, in place of a scene file. Build first clears the engine, then
 * makes the camera, three prefab templates, the listener with its children, the ship and its
 * power-ups, the pad, filler, background, game-over screen, pool, login and buttons. As it goes,
 * it writes each object's references into the game's components. Order matters where one object
 * reads another's component. Pooled objects are made inactive at y = 8, the state poolScript
 * treats as free. The public static fields keep the main objects once Build is done.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store.Example;

/// <summary>
/// Does what the engine does with the game's scene file: makes the scene's objects with the
/// game's classes and wires their fields. Sprites and clips are blank placeholders with names.
/// </summary>
public static class Scene
{
	public static GameObject listener, player, stage, pool, dj, store, filler, pad, gameOverScreen, tutorial, login, burst, center;

	/// <summary>
	/// x and y are world coordinates, set after the parent is attached. The tag defaults to
	/// Untagged, and the object stays active unless active is false.
	/// </summary>
	static GameObject make(string name, float x, float y, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, 0f);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Gives the object a sprite named after it. order is the sorting order: 20 for buttons, 10 for
	/// the player, 1 for the background strips, so higher numbers draw over lower ones.
	/// </summary>
	static SpriteRenderer sprite(GameObject go, int order = 0)
	{
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = new Sprite(go.name);
		sr.sortingOrder = order;
		return sr;
	}

	static Text text(string name, float x, float y, GameObject parent)
	{
		return make(name, x, y, parent).AddComponent<Text>();
	}

	static void circle(GameObject go, float r)
	{
		go.AddComponent<CircleCollider2D>().radius = r;
	}

	/// <summary>
	/// Attaches an AudioSource with a named clip of the given length in seconds; the two stage
	/// tracks use 260 s and the boss 120 s.
	/// </summary>
	static AudioSource source(GameObject go, string clip, float length)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = new AudioClip(clip, length);
		return a;
	}

	/// <summary>
	/// Clips for one-shot sounds, each 0.5 s long.
	/// </summary>
	static AudioClip sound(string name) { return new AudioClip(name, 0.5f); }

	/// <summary>
	/// loop is true only for the particles of the two background strips; boom, the death parts and
	/// burst play once.
	/// </summary>
	static ParticleSystem effect(GameObject go, bool loop)
	{
		go.AddComponent<Renderer>();
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		ps.loop = loop;
		return ps;
	}

	static Color hue(float r, float g, float b) { return new Color(r, g, b); }

	/// <summary>
	/// Buttons have no parent, draw at order 20 and get a box collider 0.8 wide and 0.6 high around
	/// their centre.
	/// </summary>
	static GameObject button(string name, float x, float y, string tag = "Untagged")
	{
		GameObject b = make(name, x, y, null, tag);
		sprite(b, 20);
		b.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.6f);
		return b;
	}

	public static void Build()
	{
		// NewScene empties the engine's objects, timers and input first, so a second Build starts
		// from nothing; every static field below is assigned again.
		Engine.NewScene();
		GameObject cam = make("Main Camera", 0f, 0f, null, "MainCamera");
		cam.AddComponent<Camera>();

		// Prefabs: templates kept out of the scene.
		GameObject boom = make("boom", 0f, 0f);
		effect(boom, false);
		boom.AddComponent<particleScript>();
		// boom is one shared template: the asteroid, the bubble and every shot keep a reference to
		// this same object.
		Engine.Prefab(boom);
		GameObject death = make("death", 0f, 0f);
		particleMasterScript pm = death.AddComponent<particleMasterScript>();
		pm.partA = effect(make("partA", 0f, 0f, death), false);
		pm.partB = effect(make("partB", 0f, 0f, death), false);
		// partA and partB are children of death, so Prefab, which recurses into children, marks
		// them too.
		Engine.Prefab(death);
		GameObject asteroid = make("asteroid", 0f, 0f);
		asteroidScript ast = asteroid.AddComponent<asteroidScript>();
		circle(asteroid, 0.5f);
		ast.boom = boom;
		ast.bigPart = make("bigPart", 0f, 0f, asteroid);
		ast.bigPart.AddComponent<bigAsteroidScript>();
		circle(ast.bigPart, 0.4f);
		sprite(ast.bigPart);
		// The two small halves start inactive at ±0.2 around the asteroid; in the template only
		// bigPart is active and has a collider.
		ast.smallA = make("smallA", -0.2f, 0f, asteroid, active: false);
		sprite(ast.smallA);
		ast.smallB = make("smallB", 0.2f, 0f, asteroid, active: false);
		sprite(ast.smallB);
		Engine.Prefab(asteroid);

		// The listener, its DJ, shop and warning sign.
		listener = make("listener", 0f, 0f);
		// The listener's references are filled in at the end of Build, once the player, stage,
		// asteroid, tutorial, title and pad exist.
		listernerScript ls = listener.AddComponent<listernerScript>();
		listener.AddComponent<Animator>();
		listener.AddComponent<AudioSource>();
		dj = make("dj", 0f, 0f, listener, "dj");
		djScript d = dj.AddComponent<djScript>();
		dj.AddComponent<AudioSource>();
		d.stageA = source(make("stageA", 0f, 0f, dj), "stageA", 260f);
		d.stageB = source(make("stageB", 0f, 0f, dj), "stageB", 260f);
		d.boss = source(make("boss", 0f, 0f, dj), "boss", 120f);
		store = make("store", 0f, 2.8f, listener);
		storeScript st = store.AddComponent<storeScript>();
		st.ship = text("shopShip", 0f, 2.8f, store);
		st.stage = text("shopStage", 1.5f, 2.8f, store);
		GameObject warning = make("warning", 0f, 3.5f, listener);
		warning.AddComponent<warningScript>();
		sprite(warning, 30).enabled = false;
		// tutorial starts inactive; its Animator is added near the end of Build for the listener.
		tutorial = make("tutorial", 0f, 0f, null, "Untagged", false);
		GameObject title = make("title", 0f, 3.5f);
		title.AddComponent<Text>().text = "tap to start";

		// The ship.
		GameObject ship = make("ship", 0f, 0f);
		// The Player tag is how poolScript and storeScript find this object in their Start. y = 2
		// matches the rest height that playerScript.releaseFall restores.
		player = make("player", 0f, 2f, ship, "Player");
		playerScript ps = player.AddComponent<playerScript>();
		SpriteRenderer playerSR = sprite(player, 10);
		ps.playerDirection = player.AddComponent<Animator>();
		circle(player, 0.3f);
		ps.shellScript = make("shell", 0f, 2f, player).AddComponent<shellScript>();
		GameObject zShip = make("zShip", 0f, 2f, player);
		sprite(zShip, 11);
		// vds starts hidden; playerScript shows and hides it with vdsActivateView and
		// vdsDesactivateView.
		ps.vds = make("vds", 0f, 2f, player, active: false);
		sprite(ps.vds, 12);
		GameObject powers = make("powers", 0f, 2f, player);
		// The bubble, clock and magnet start inactive under powers; playerScript.catchItem
		// activates each one when its item is caught.
		GameObject bubble = make("bubble", 0f, 2f, powers, active: false);
		ps.bubble = bubble.AddComponent<bubbleScript>();
		sprite(bubble, 13);
		circle(bubble, 0.6f);
		ps.bubble.myDoom = boom;
		ps.bubble.one = hue(0.5f, 0.8f, 1f);
		ps.bubble.two = hue(1f, 1f, 1f);
		ps.bubble.hitBubble = sound("hitBubble");
		GameObject clock = make("clock", 0f, 2f, powers, active: false);
		clock.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		ps.clock = clock.AddComponent<clockScript>();
		sprite(clock, 13);
		// The clock is given the player's SpriteRenderer, not one of its own.
		ps.clock.player = playerSR;
		ps.clock.one = hue(1f, 1f, 1f);
		ps.clock.two = hue(0.6f, 0.6f, 1f);
		ps.clock.three = hue(1f, 1f, 1f);
		GameObject magnet = make("magnet", 0f, 2f, powers, active: false);
		magnet.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		ps.magnet = magnet.AddComponent<magnetScript>();
		sprite(magnet, 13);
		ps.magnet.one = hue(1f, 0.4f, 0.4f);
		ps.magnet.two = hue(1f, 1f, 1f);
		// A single Text serves both the player and the shop, so both write the star count to the
		// same object.
		ps.starText = st.stars = make("starCount", -2f, 4.5f).AddComponent<Text>();

		pad = make("pad", 0f, -4.6f);
		padScript pd = pad.AddComponent<padScript>();
		pd.p = player;
		pd.zShip = zShip;
		pd.t0 = new Sprite("touchHint0");
		pd.t1 = new Sprite("touchHint1");
		pd.tOuchS = sprite(pad, 5);
		// This Animator must exist before ls.padAnimator reads it with GetComponent near the end
		// of Build.
		pad.AddComponent<Animator>();

		filler = make("filler", 0f, 4.6f);
		fillerScript fs = filler.AddComponent<fillerScript>();
		filler.AddComponent<Animator>();
		ps.filler = fs;
		fs.player = player;
		fs.fillBar = make("fillBar", 0f, 4.6f, filler);
		sprite(fs.fillBar, 6);
		// The fill bar starts at zero width.
		fs.fillBar.transform.localScale = new Vector3(0f, 1f, 1f);
		fs.touchScream = sprite(make("touchScream", 0f, 4.3f, filler), 6);
		fs.c0 = hue(1f, 1f, 1f);
		fs.c1 = hue(1f, 0.2f, 0.2f);
		fs.c2 = hue(0.2f, 1f, 0.2f);
		fs.c3 = hue(0.2f, 0.2f, 1f);
		fs.cZ = new Color(1f, 1f, 1f, 0.3f);

		// The background and the game-over screen.
		stage = make("gameStage", 0f, 0f);
		bgScript bg = stage.AddComponent<bgScript>();
		bg.player = player;
		bg.mainColor = cam;
		bg.back1 = make("back1", 0f, -5f, stage);
		sprite(bg.back1, 1);
		effect(make("back1Particles", 0f, -5f, bg.back1), true);
		bg.back2 = make("back2", 0f, -12f, stage);
		sprite(bg.back2, 1);
		effect(make("back2Particles", 0f, -12f, bg.back2), true);
		bg.backBack = make("backBack", 0f, -10f, stage);
		sprite(bg.backBack, 0);
		bg.c1 = hue(0.1f, 0.1f, 0.3f);
		bg.c2 = hue(0.2f, 0.1f, 0.4f);
		bg.c3 = hue(0.3f, 0.1f, 0.5f);
		bg.c4 = hue(0.4f, 0.1f, 0.3f);
		bg.c5 = hue(0.5f, 0.2f, 0.2f);
		bg.c6 = hue(0.5f, 0.4f, 0.1f);
		bg.c7 = hue(0.3f, 0.5f, 0.1f);
		bg.c8 = hue(0.1f, 0.5f, 0.3f);
		bg.c9 = hue(0.1f, 0.3f, 0.5f);
		gameOverScreen = make("gameOver", 0f, 1f);
		// The game-over screen starts at zero scale.
		gameOverScreen.transform.localScale = new Vector3(0f, 0f, 1f);
		gameOver go = gameOverScreen.AddComponent<gameOver>();
		gameOverScreen.AddComponent<Animator>();
		go.scoreRecent = text("scoreRecent", -0.8f, 1.8f, gameOverScreen);
		go.scoreBest = text("scoreBest", 0.8f, 1.8f, gameOverScreen);
		bg.gameOverObject = gameOverScreen;
		st.gameStage = bg;

		// A reusable effect, shown by activating it, and a hub that turns to an angle.
		burst = make("burst", 0f, 0f, active: false);
		effect(burst, false);
		burst.AddComponent<burstScript>();
		center = make("center", 0f, 0f);
		center.AddComponent<centerScript>();

		// The pool.
		pool = make("pool", 0f, 0f, null, "pool");
		poolScript pl = pool.AddComponent<poolScript>();
		pl.enemies = new GameObject[3];
		// Three enemies, each inactive at y = 8 and sharing the one death template.
		for (int i = 0; i < 3; i++)
		{
			GameObject e = pl.enemies[i] = make("enemy", 0f, 8f, pool, active: false);
			enemyScript es = e.AddComponent<enemyScript>();
			sprite(e, 8);
			es.monsterAnimator = e.AddComponent<Animator>();
			es.shootEffect = make("shootEffect", 0f, 8f, e).AddComponent<Animator>();
			es.shotOne = sound("shotOne");
			es.shotTwo = sound("shotTwo");
			es.death = death;
			e.AddComponent<bEnemyScript>();
		}
		// 30 shotOne and 12 shotTwo; the order argument also picks the kind inside shots.
		pl.shotsOne = shots(pl, 30, 16, boom);
		pl.shotsTwo = shots(pl, 12, 15, boom);
		pl.stars = pickups("star", "star", 12);
		pl.energies = pickups("energy", "energy", 6);
		pl.items = new GameObject[4];
		// These names matter: poolScript.itemByName releases items by name, and
		// playerScript.catchItem acts on the caught object's name. Renaming an item breaks both.
		string[] names = { "bubble", "clock", "magnet", "life" };
		for (int i = 0; i < 4; i++) pl.items[i] = pickups(names[i], "item", 1)[0];

		login = make("login", 0f, 0f);
		loginScript lg = login.AddComponent<loginScript>();
		// The Apple and Google objects start inactive.
		lg.Apple = make("Apple", -0.5f, -4.6f, login, active: false);
		sprite(lg.Apple, 20);
		lg.Google = make("Google", 0.5f, -4.6f, login, active: false);
		sprite(lg.Google, 20);

		// The buttons, matched by name.
		button("CONTROL", 2.3f, 4.5f, "CONTROL");
		button("bPickShip", -1.5f, 1f);
		button("bSelectShip", 1.5f, 1f);
		button("bPickStage", -1.5f, 0f);
		button("bSelectStg", 1.5f, 0f);
		button("retry", 0f, -1f);
		button("bWatchMovie", -1.5f, -2f);
		button("bMoreGames", 0f, -2f);
		button("bDonate", 1.5f, -2f);
		button("ACHIEV", -1.5f, -3f);
		button("LEADER", 0f, -3f);

		// The listener is wired last because it needs the player, stage, asteroid template,
		// tutorial, title and pad, all made above. MUSIC and SOUND are made here as buttons, each
		// with its own Animator.
		ls.player = player;
		ls.gameStage = stage;
		ls.asteroid = asteroid;
		ls.tutorial = tutorial.AddComponent<Animator>();
		ls.textAnimator = title.AddComponent<Animator>();
		ls.padAnimator = pad.GetComponent<Animator>();
		ls.musicAnimator = button("MUSIC", -1.5f, -4f).AddComponent<Animator>();
		ls.soundAnimator = button("SOUND", 1.5f, -4f).AddComponent<Animator>();
		ls.pUndo = sound("pUndo");
		ls.pTouch = sound("pTouch");
		ls.pPause = sound("pPause");
		ls.pUnPause = sound("pUnPause");
	}

	/// <summary>
	/// Makes count inactive shots at y = 8 under the pool, tagged bullet, the tag playerScript
	/// treats as a hit. Order 16 gives shotOne with a 0.1 by 0.3 box; any other order gives shotTwo
	/// with a 0.1 circle. Each shot gets the boom template and five colours.
	/// </summary>
	static GameObject[] shots(poolScript pl, int count, int order, GameObject boom)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject s = all[i] = make(order == 16 ? "shotOne" : "shotTwo", 0f, 8f, pl.gameObject, "bullet", false);
			bulletsAndRayScript b = s.AddComponent<bulletsAndRayScript>();
			sprite(s, order);
			if (order == 16) s.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.3f);
			else s.AddComponent<CircleCollider2D>().radius = 0.1f;
			b.myBoom = boom;
			b.color0 = hue(1f, 0.3f, 0.3f);
			b.color1 = hue(1f, 0.6f, 0.3f);
			b.color2 = hue(1f, 1f, 0.3f);
			b.color4 = hue(0.3f, 0.6f, 1f);
			b.color5 = hue(0.3f, 1f, 1f);
		}
		return all;
	}

	/// <summary>
	/// Makes count inactive pickups at y = 8 under the pool with the given name and tag. star,
	/// energy and item are the tags playerScript's trigger handler tells apart.
	/// </summary>
	static GameObject[] pickups(string name, string tag, int count)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			all[i] = make(name, 0f, 8f, pool, tag, false);
			sprite(all[i], 7);
			all[i].AddComponent<CircleCollider2D>().radius = 0.25f;
		}
		return all;
	}
}
