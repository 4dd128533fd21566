/*
 * Plays the game scene through a TestGame and checks it by its GUI, its log, static game state and
 * private fields read by reflection. RunUntil steps frames until a condition holds or a cap runs
 * out; with play set, it calls Jump, which taps at the height needed to clear the gap to the next
 * floor, so tests can reach later levels without scripting each jump. Floors are measured by Left
 * and Right, and score beyond distance is read as SpecialPoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game scene played: skin, levels, jumps, power-ups, bees, death, pause, tutorial.</summary>
public class PlayTests
{
	/// <summary>
	/// Reads an instance field, public or not, declared on the object's own type or public on a
	/// base; a name that is not found makes GetValue run on null and throw instead of failing an
	/// assertion.
	/// </summary>
	static object Field(object o, string name) =>
		o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	static IEnumerable<T> All<T>() where T : class =>
		EngineHost.Objects.Select(g => g.GetComponent(typeof(T)) as T).Where(c => c != null);

	static Sprite SpriteOf(GameObject g) =>
		((LinkedSpriteManager)GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager))).sprites.Single(s => s.client == g);

	/// <summary>
	/// A floor's edges, taking it as centred on its position and localScale.x wide: at x 5 with
	/// scale 10 it spans 0 to 10.
	/// </summary>
	static float Left(GameObject f) => f.transform.position.x - f.transform.localScale.x / 2;
	static float Right(GameObject f) => f.transform.position.x + f.transform.localScale.x / 2;

	/// <summary>Runs frames until the condition holds (at most cap); when playing, taps to jump the gaps.</summary>
	static bool RunUntil(TestGame game, Func<bool> until, int cap = 3000, bool play = false)
	{
		// A tap is followed by three frames, any other frame by one; the last call re-checks
		// until, so the result is false only when the cap was used up.
		for (int i = 0; i < cap && !until(); i++)
			game.Run(play && Jump(game) ? 3 : 1);
		return until();
	}

	/// <summary>Near the edge of its floor, taps as high as it takes to land on the next one.</summary>
	static bool Jump(TestGame game)
	{
		MainCharacter pig = game.Pig;
		float x = pig.transform.position.x;
		// here is the rightmost floor whose span holds x; next is the first floor, by left edge,
		// that starts beyond here's right edge less 0.1.
		List<GameObject> floors = EngineHost.Objects.Where(g => g.CompareTag("floor")).OrderBy(Left).ToList();
		GameObject here = floors.LastOrDefault(f => Left(f) <= x && x <= Right(f));
		GameObject next = here == null ? null : floors.FirstOrDefault(f => f != here && Left(f) > Right(here) - 0.1f);
		// No tap unless the pig stands ready to jump, a gap of at least 0.1 lies ahead, and the
		// pig's front (x plus half its width) has reached the floor's end.
		if (!pig.grounded || !pig.canSingleJump || next == null || Left(next) < Right(here) + 0.1f
			|| x + pig.transform.localScale.x / 2 < Right(here))
			return false;
		// Aims 1 into the next floor, or at its middle when it is narrower than 2.
		float target = Left(next) + Math.Min(1f, next.transform.localScale.x / 2) - x;
		// Vertical speed whose flight time, 2v/9.8, covers target at the horizontal speed (1 when
		// slower than 1, else at least maxSpeed), plus 0.5: for target 3 at speed 4, v = 29.4 / 8
		// + 0.5 = 4.175.
		float v = 9.8f * target / (2 * (pig.rigidbody.velocity.x < 1 ? 1 : Math.Max(pig.rigidbody.velocity.x, pig.maxSpeed))) + 0.5f;
		// The tap goes min(v²/19.6 * 144 + collisionLevel, 310) above GUI y 320, so never above y
		// 10; for v 4.175 the first term is about 128.
		EngineHost.Click(240, 320 - Math.Min(v * v * 144 / 19.6f + (float)Field(pig, "collisionLevel"), 310));
		return true;
	}

	static void Near(float expected, float actual, float tolerance = 0.2f) =>
		Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);

	/// <summary>
	/// A tap at GUI x 240 and the given y, where smaller y is higher on the screen; two frames let
	/// the game react.
	/// </summary>
	static void Tap(TestGame game, float guiY = 30) { EngineHost.Click(240, guiY); game.Run(2); }

	static Platform FirstPlatform => (Platform)GameObject.Find("firstplatform").GetComponent(typeof(Platform));

	/// <summary>
	/// The part of the current score that PositionToScore does not give for the pig's x.
	/// </summary>
	static int SpecialPoints => ScoreManager.Instance.currentScore - ScoreManager.PositionToScore(GameObject.Find("pig").transform.position.x);

	[Fact]
	public void ArcticSkinBringsItsLightSnowIcebergsAuroraSkyAndMusic()
	{
		using TestGame game = new TestGame();
		Configuration.purchasedThemes = new ArrayList { "Arctic" };
		game.StartGame(5);
		game.Run(10);
		Assert.Equal(PigrushMode.Arctic, GameManager.GameMode);
		Assert.Equal(0.55f, ((Light)GameObject.Find("light").GetComponent(typeof(Light))).intensity);
		GameObject snow = All<ParticleEmitter>().Single(p => p.name == "SnowParticles(Clone)").gameObject;
		Near(game.Pig.transform.position.x + 5, snow.transform.position.x);
		Assert.Equal("icebergs", All<ScrollingPlane>().Single().renderer.material.mainTexture.name);
		Material sky = RenderSettings.skybox;
		// The skybox's faces are kept in the material's private textures dictionary, so the front
		// face is read by its _FrontTex key.
		Assert.Equal("sky_aurora", ((Dictionary<string, Texture>)Field(sky, "textures"))["_FrontTex"].name);
		MainSoundManager sound = (MainSoundManager)SoundManager.Instance;
		Assert.True(sound.musicSource.isPlaying);
		Assert.Equal("music_arctic", sound.musicSource.clip.name);
		Assert.Equal("arctic_fall", sound.fall.name);
		// Arctic decoration: density 0.4 leaves the first platform (10 wide) four slots: a tree and a flower.
		Assert.Equal(2, ((GameObject[])Field(FirstPlatform, "decoration")).Length);
		// Replaying the tutorial is offered in the Normal skin only.
		game.Key(KeyCode.Escape);
		Assert.True(game.Shows("bt_quit"));
		Assert.False(game.Shows("bt_play_tutorial"));
	}

	[Fact]
	public void PigRunsJumpsScoresByDistanceAndMovesOnThroughLevels()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		MainCharacter pig = game.Pig;
		Assert.True(RunUntil(game, () => pig.grounded && pig.canSingleJump, 200));
		// Sky: the sun behind, five clouds and two birds ahead (Normal skin).
		Near(pig.transform.position.x - 20, All<Sun>().Single().transform.position.x);
		Assert.Equal(5, All<Cloud>().Count(c => c.transform.position.x > pig.transform.position.x));
		Assert.Equal(2, All<Bird>().Count(b => b.transform.position.x > pig.transform.position.x));
		Assert.Equal("fly", SpriteOf(All<Bird>().First().gameObject).CurrentAnimation);
		// First platform: decorated, signed "1".
		Assert.InRange(((GameObject[])Field(FirstPlatform, "decoration")).Length, 4, 5);
		Assert.NotNull(Field(FirstPlatform, "sign"));
		// A tap low on the screen does nothing; a tap higher jumps; one more in the air jumps again, forward.
		Tap(game, 300);
		Assert.True(pig.grounded);
		Transform camera = GameObject.Find("MainCamera").transform;
		// The camera's z while grounded, to show it drawing back once the pig rises.
		float groundZ = camera.position.z;
		Tap(game, 200);
		Assert.True(pig.rigidbody.velocity.y > 3);
		Assert.Equal(MainCharacter.Jump, SpriteOf(pig.gameObject).CurrentAnimation);
		game.Run(10);
		Vector3 v = pig.rigidbody.velocity;
		Tap(game, 200);
		Near(v.x + 2, pig.rigidbody.velocity.x, 0.45f); // and at most one running push
		// Tap runs two fixed steps of 0.02 s, so gravity takes about 9.8 * 0.04 ≈ 0.4 off the 4
		// that the second jump adds.
		Near(v.y + 4 - 0.4f, pig.rigidbody.velocity.y, 0.3f);
		// The camera draws back as the pig rises; score by distance; the camera follows.
		Assert.True(camera.position.z < groundZ - 0.5f);
		game.Run(30);
		// The label at x 382 shows tenths of distance, floored, times ten: x 12.34 gives 123 and
		// the text 1230.
		Assert.Equal(((int)(pig.transform.position.x * 10) * 10).ToString(), game.Gui.Single(r => r.Rect.x == 382 && r.Kind == "Label").Text);
		Near(pig.transform.position.x + 2.3f, camera.position.x);
		// Landed, the pig comes back from the double jump's speed to its level's.
		Assert.True(RunUntil(game, () => pig.grounded, 100));
		game.Run(10);
		Near(pig.maxSpeed, pig.rigidbody.velocity.x, 0.5f);
		// Level 1's end platform leads to level 2, which is signed "2", and then to 3, which deletes level 1.
		GameObject[] level1 = (GameObject[])game.Manager.levelManager.levels[0];
		// levels holds one GameObject[] per level; index 5, the end platform, carries the next
		// level's sign.
		Assert.NotNull(Field(level1[5].GetComponent(typeof(Platform)), "sign"));
		Assert.Null(Field(level1[4].GetComponent(typeof(Platform)), "sign"));
		Assert.True(RunUntil(game, () => game.Manager.currentLevel == 2, play: true));
		Assert.Equal(4f, pig.maxSpeed);
		Assert.True(RunUntil(game, () => game.Manager.currentLevel == 3, play: true));
		Assert.Equal(4.5f, pig.maxSpeed);
		// A condition that never holds makes RunUntil play all 150 frames.
		RunUntil(game, () => false, 150, true);
		Assert.All(level1, p => Assert.True(p == null));
		Assert.Equal(2, game.Manager.levelManager.levels.Count);
		Assert.Equal(State.Playing, GameManager.GameState);
	}

	[Fact]
	public void LevelsKeepTheirGapsRiseSpacingOfPowerUpsAndFireRules()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		LevelManager levels = game.Manager.levelManager;
		// Level 1 must exist before the loop adds levels 2 to 40 one at a time, each within 20
		// frames.
		Assert.True(RunUntil(game, () => levels.levels.Count == 1, 20));
		// While paused, the pig stays put as the levels are built.
		game.Key(KeyCode.Escape);
		for (int level = 2; level <= 40; level++) {
			levels.addLevel(level, 0);
			Assert.True(RunUntil(game, () => levels.levels.Count == level, 20));
		}
		// last starts at the first platform and carries over from one level to the next, so the
		// gaps and rises between levels are checked too.
		GameObject last = GameObject.Find("firstplatform");
		Dictionary<SpecialItemType, List<int>> seen = new Dictionary<SpecialItemType, List<int>>();
		float widestGap = 0;
		int moving = 0;
		for (int level = 1; level <= 40; level++) {
			GameObject[] platforms = (GameObject[])levels.levels[level - 1];
			int powerUps = 0, movingHere = 0;
			for (int i = 0; i < platforms.Length; i++) {
				GameObject p = platforms[i];
				Platform script = (Platform)p.GetComponent(typeof(Platform));
				float gap = Left(p) - Right(last), rise = p.transform.position.y - last.transform.position.y;
				Assert.InRange(gap, 1.3f - 1e-3f, 5 + 1e-3f);
				widestGap = Math.Max(widestGap, gap);
				// A level's last platform rises 0.3; the others rise at most 0.1 * (1 + level / 2)
				// with integer division, plus a small margin: level 5 allows 0.3 * 1.00125 +
				// 0.001.
				if (i == platforms.Length - 1)
					Near(0.3f, rise, 1e-3f);
				else
					Assert.InRange(rise, 0, 0.1f * (1 + level / 2) * 1.00125f + 1e-3f);
				ArrayList specials = (ArrayList)Field(script, "specials");
				Assert.InRange(specials.Count, 0, 1);
				foreach (GameObject item in specials) {
					SpecialItemType type = (SpecialItemType)Field(item.GetComponent(typeof(SpecialItem)), "itemType");
					// A special sits midway over the gap before its platform, at the platform's
					// left edge less half the gap.
					Near(Left(p) - gap / 2, item.transform.position.x, 1e-3f);
					if (!seen.ContainsKey(type)) seen[type] = new List<int>();
					seen[type].Add(level);
					if (type != SpecialItemType.Antifire) powerUps++;
				}
				// Fire may stand only from level 4 on, never in levels 8 to 10, never on a level's
				// last platform, and only on platforms wider than 2.
				bool fireAllowed = level >= 4 && (level < 8 || level > 10) && i < platforms.Length - 1 && p.transform.localScale.x > 2;
				if (!fireAllowed) Assert.Empty((ArrayList)Field(script, "enemies"));
				if ((bool)Field(script, "hasMovementX") || (bool)Field(script, "hasMovementY")) movingHere++;
				last = p;
			}
			Assert.InRange(powerUps, 0, 1);
			// No moving platform before level 10, and at most one per level after that.
			Assert.InRange(movingHere, 0, level >= 10 ? 1 : 0);
			moving += movingHere;
		}
		Near(5, widestGap, 1e-3f);
		Assert.True(moving > 0);
		// Wings and fat pigs must be at least 5 levels apart, hearts 7, and each must be placed at
		// least twice in the 40 levels.
		foreach (var (type, apart) in new[] { (SpecialItemType.Wings, 5), (SpecialItemType.FatPig, 5), (SpecialItemType.Heart, 7) }) {
			Assert.True(seen[type].Count > 1, type + " never placed twice");
			for (int i = 1; i < seen[type].Count; i++) Assert.True(seen[type][i] - seen[type][i - 1] >= apart, type + " levels " + string.Join(",", seen[type]));
		}
		// Signs: level 9's end platform announces level 10 in two digits.
		Assert.Null(Field(((GameObject[])levels.levels[7])[5].GetComponent(typeof(Platform)), "number2"));
		// levels[7] is level 8, whose sign for 9 needs one digit; level 9's sign for 10 needs
		// number2.
		Assert.NotNull(Field(((GameObject[])levels.levels[8])[5].GetComponent(typeof(Platform)), "number2"));
		// Back in play, the moving platforms leave their placed position for their other bound.
		var movers = All<Platform>().Where(p => (bool)Field(p, "hasMovementX") || (bool)Field(p, "hasMovementY"))
			.Select(p => (p, p.transform.position)).ToList();
		// Positions were taken while paused; after Continue, 18 frames (0.36 s of game time) move
		// vertical movers 0.4 up and horizontal ones 0.9 left.
		game.Click("bt_continue");
		game.Run(18);
		foreach (var (p, start) in movers)
			if ((bool)Field(p, "hasMovementY"))
				Near(start.y + 0.4f, p.transform.position.y, 0.05f);
			else
				Near(start.x - 0.9f, p.transform.position.x, 0.1f);
	}

	[Fact]
	public void FireHatPutsOutAFireHeartsCountAndDuplicatesGiveFiftyPoints()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		MainCharacter pig = game.Pig;
		GameManager manager = game.Manager;
		float x = pig.transform.position.x;
		// Two fire hats just ahead, a heart at x 4.5 and a fire on the first platform; the pig
		// reaches them running, without a tap.
		FirstPlatform.addSpecialItem(SpecialItemType.Antifire, x + 0.8f, 1.5f);
		FirstPlatform.addSpecialItem(SpecialItemType.Antifire, x + 1.6f, 1.5f);
		FirstPlatform.addSpecialItem(SpecialItemType.Heart, 4.5f, 1.5f);
		FirstPlatform.addEnemy(typeof(Enemy1), 0);
		Assert.True(RunUntil(game, () => manager.special1 == 1, 100));
		Assert.Equal(MainCharacter.JumpAF, SpriteOf(pig.gameObject).CurrentAnimation);
		Assert.True(RunUntil(game, () => manager.special1 == 2, 100));
		game.Run(50);
		// By the second hat the stock is 2 and 50 points have been added beyond distance.
		Assert.Equal(50, SpecialPoints);
		Assert.Equal(2, manager.statsManager.fireHatsCollected);
		Assert.True(RunUntil(game, () => manager.statsManager.livesCollected == 1, 200));
		// The heart counts in the stats but leaves the hearts balance at 0.
		Assert.Equal(0, TapJoy.getInstance().totalHearts);
		// The fire goes out and takes the whole stock of hats.
		Assert.True(RunUntil(game, () => manager.special1 == 0, 200));
		game.Run(50);
		// By then another 50 has been added, one hat has been used, and the pig is alive.
		Assert.Equal(100, SpecialPoints);
		Assert.Equal(1, manager.statsManager.fireHatsUsed);
		Assert.False(pig.isDead);
	}

	[Fact]
	public void WingsFlyFlapWhileHeldBlinkAndBreakAfterTwentySeconds()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		MainCharacter pig = game.Pig;
		FirstPlatform.addSpecialItem(SpecialItemType.Wings, pig.transform.position.x + 1, 1.5f);
		Assert.True(RunUntil(game, () => GameObject.Find("wings") != null, 100));
		float start = Time.time;
		Assert.False(pig.enabled);
		Sprite wings = SpriteOf(GameObject.Find("wings"));
		Assert.True(RunUntil(game, () => pig.canFly && pig.enabled, 100));
		Assert.Equal(5f, pig.maxSpeed);
		// Holding the button lowers gravity to 2 and plays the flapping; letting go restores 9.8
		// and stops it; Physics.gravity is static, so the game's changes show here.
		EngineHost.MouseDown(240, 30);
		game.Run(3);
		Assert.Equal(new Vector3(0, -2, 0), Physics.gravity);
		Assert.Equal("fly", wings.CurrentAnimation);
		Assert.True((bool)Field(wings, "playing"));
		EngineHost.MouseUp();
		game.Run(2);
		Assert.Equal(new Vector3(0, -9.8f, 0), Physics.gravity);
		Assert.False((bool)Field(wings, "playing"));
		// The wings blink after 17.1 s, die after 20 s and are then removed, while the game keeps
		// playing.
		Assert.True(RunUntil(game, () => Time.time > start + 17.1f, play: true));
		Assert.Equal("blink", wings.CurrentAnimation);
		Assert.True(RunUntil(game, () => wings.CurrentAnimation == "dead", play: true));
		Assert.True(Time.time > start + 20);
		Assert.True(RunUntil(game, () => !pig.canFly, 100, true));
		Assert.Null(GameObject.Find("wings"));
		Assert.Equal(State.Playing, GameManager.GameState);
		// A flight that ends within one level gives the level's speed back.
		int level = game.Manager.currentLevel;
		// A 2 s flight that ends within the same level leaves maxSpeed at getMaxSpeed() + 3.
		pig.makeItFlyFor(2f);
		Assert.True(RunUntil(game, () => pig.canFly, 100, true));
		Assert.True(RunUntil(game, () => !pig.canFly, 300, true));
		Assert.Equal(level, game.Manager.currentLevel);
		Assert.Equal(pig.getMaxSpeed() + 3, pig.maxSpeed);
	}

	[Fact]
	public void FatPigRunsFastTakesOnlyHeartsAndShrinksTwoLevelsLater()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		MainCharacter pig = game.Pig;
		GameManager manager = game.Manager;
		// Where the game puts it, midway over a gap and 4 above the platform after it: a high jump takes it.
		Assert.True(RunUntil(game, () => manager.levelManager.levels.Count == 1, 20));
		// Level 1's first platform; the fat pig is put over the middle of the gap between it and
		// the first platform.
		GameObject next = ((GameObject[])manager.levelManager.levels[0])[0];
		float edge = Right(FirstPlatform.gameObject);
		((Platform)next.GetComponent(typeof(Platform))).addSpecialItem(SpecialItemType.FatPig, (edge + Left(next)) / 2, 4f);
		Assert.True(RunUntil(game, () => pig.transform.position.x > edge - 1.5f, 300));
		// Within 1.5 of the edge, a tap near the top of the screen gives the high jump that
		// reaches it.
		Tap(game, 10);
		Assert.True(RunUntil(game, () => pig.isBigPig, 200));
		Assert.Equal(5f, pig.transform.localScale.x);
		Assert.Equal(10f, pig.maxSpeed);
		Assert.Equal(1, manager.statsManager.bigPig);
		// While big, a fire hat is not kept but gives 50 points; a heart counts and gives 50 too.
		FirstPlatform.addSpecialItem(SpecialItemType.Antifire, pig.transform.position.x + 2, 1.5f);
		game.Run(60);
		Assert.Equal(0, manager.special1);
		Assert.Equal(50, SpecialPoints);
		FirstPlatform.addSpecialItem(SpecialItemType.Heart, pig.transform.position.x + 2, 1.5f);
		Assert.True(RunUntil(game, () => manager.statsManager.livesCollected == 1, 60, true));
		RunUntil(game, () => false, 60, true);
		Assert.Equal(100, SpecialPoints);
		Assert.True(RunUntil(game, () => manager.currentLevel == 2, play: true));
		Assert.True(pig.isBigPig);
		Assert.True(RunUntil(game, () => manager.currentLevel == 3, play: true));
		// At level 3, two levels on, the pig shrinks back to scale 1 and level 3's speed of 4.5.
		Assert.True(RunUntil(game, () => !pig.isBigPig, 200, true));
		Assert.Equal(1f, pig.transform.localScale.x);
		Assert.Equal(4.5f, pig.maxSpeed);
		Assert.Equal(State.Playing, GameManager.GameState);
	}

	static Hashtable Score(string name, int score)
	{
		// A local score entry from Configuration.getScoreItem, with its name replaced.
		Hashtable h = Configuration.getScoreItem(score);
		h["name"] = name;
		return h;
	}

	[Fact]
	public void BeesOfWorldAndLocalScoresWaitAheadAndHitsInOneJumpGiveClusteredPoints()
	{
		// Ascending, the world scores alternate with the local ones (l: the first local score below
		// that is not shown yet and not too near): w0 l too near, near too near, wa l -> la 1500 (l0 too
		// near), wb 1750, player skipped, wc l -> lb 1800 within 100 of wb, wd 3050, we l -> lb again,
		// far 7000 or more ahead.
		using TestGame game = new TestGame("[" + string.Join(",", new[] { ("w0", 300), ("near", 700), ("wa", 1600), ("wb", 1750),
			("player", 2600), ("wc", 3000), ("wd", 3050), ("we", 3100), ("far", 7500) }.Select(b => "{\"name\": \"" + b.Item1 + "\", \"score\": " + b.Item2 + "}")) + "]");
		// World scores reach the game as the JSON array passed to TestGame; local ones are set on
		// Configuration before the game starts.
		Configuration.localScores = new ArrayList { Score("l0", 100), Score("la", 1500), Score("lb", 1800) };
		game.StartGame();
		MainCharacter pig = game.Pig;
		BeesManager bees = game.Manager.beesManager;
		Assert.True(RunUntil(game, () => bees.beeStack.Count > 0, 50));
		Bee[] shown = bees.beeStack.Cast<Bee>().ToArray();
		Assert.Equal(new[] { 1500, 1750, 3050 }, shown.Select(b => b.score));
		for (int i = 0; i < 3; i++) {
			// Bee i stands at x = score / 100 and 3.5 + 0.4 * i above the current platform level:
			// the bee at 1750 is at x 17.5, 3.9 up.
			Near(shown[i].score / 100f, shown[i].position.x, 1e-3f);
			Near(LevelManager.CurrentPlatformLevely + 3.5f + 0.4f * i, shown[i].position.y, 1e-3f);
			Assert.Equal(SpriteLayer.drawLayerOf(shown[i].position.z), shown[i].sprite.drawLayer);
		}
		// A high jump under the first bee and a second jump at its top to reach the next one.
		Assert.True(RunUntil(game, () => shown[0].position.x - pig.transform.position.x < 2.4f, 500, true));
		Tap(game, 10);
		Assert.True(RunUntil(game, () => pig.rigidbody.velocity.y <= 0, 100));
		Tap(game, 10);
		Assert.True(RunUntil(game, () => pig.grounded, 200));
		game.Run(2);
		// After landing the multiplier is back to 1; the two hits in one flight earned 100 and
		// 200, the 300 checked below.
		Assert.Equal(1, BeesManager.clusterMultiplier);
		Assert.Equal(2, game.Manager.statsManager.beesHit);
		Assert.Equal("dead", shown[0].sprite.CurrentAnimation);
		Assert.Equal("dead", shown[1].sprite.CurrentAnimation);
		Assert.Equal("alive", shown[2].sprite.CurrentAnimation);
		game.Run(50);
		Assert.Equal(300, SpecialPoints);
	}

	[Fact]
	public void ClusteredBeePointsClimbToFiveHundredThenStartOver()
	{
		// Each read of clusteredBeePoints advances it by 100 up to 500, then it starts again at
		// 100; the static state is reset first because tests share it.
		BeesManager.stopClusteringPoints();
		Assert.Equal(new[] { 100, 200, 300, 400, 500, 100, 200 }, Enumerable.Range(0, 7).Select(i => BeesManager.clusteredBeePoints));
		BeesManager.stopClusteringPoints();
		Assert.Equal(1, BeesManager.clusterMultiplier);
		Assert.Equal(100, BeesManager.clusteredBeePoints);
	}

	[Fact]
	public void FireOrRavineShowTheContinueScreenThenBackToLifeWithWingsOrGameOver()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		MainCharacter pig = game.Pig;
		GameManager manager = game.Manager;
		FirstPlatform.addEnemy(typeof(Enemy1), 1);
		Assert.True(RunUntil(game, () => GameManager.GameState == State.Continue, 300));
		game.Run(2);
		Assert.True(game.Shows("Jumpy Fell into a Fire!"));
		Assert.Equal(1, manager.statsManager.landedFire);
		// Off the device a continue needs no hearts.
		Assert.False(TapJoy.getInstance().canSpendHearts(1));
		game.Click("bt_continue_game2");
		Assert.True(game.Shows("Hooooorray!!"));
		Assert.False(game.Shows("bt_continue_game2"));
		// After Continue, play resumes with one life used, one fire hat and wings, so the pig
		// flies again.
		Assert.True(RunUntil(game, () => GameManager.GameState == State.Playing, 100));
		Assert.False(pig.isDead);
		Assert.Equal(1, manager.livesConsumed);
		Assert.Equal(1, manager.statsManager.livesUsed);
		Assert.Equal(1, manager.special1);
		Assert.NotNull(GameObject.Find("wings"));
		Assert.True(RunUntil(game, () => pig.canFly, 100));
		// The new life's fire hat puts the fire out; then the edge of the platform.
		Assert.True(RunUntil(game, () => GameManager.GameState == State.Continue, 1500));
		// One hat used shows the new life's hat went on a fire before the fall.
		Assert.Equal(1, manager.statsManager.fireHatsUsed);
		game.Run(2);
		Assert.True(game.Shows("Jumpy Fell into a Ravine!"));
		Assert.True(game.Shows("Level: 1   Score: " + ScoreManager.Instance.currentScore));
		game.Click("bt_game_over");
		Assert.Equal(State.GameOver, GameManager.GameState);
		Assert.True(game.Shows("You scored:"));
	}

	/// <summary>
	/// How often the scene was loaded, counted from the log's LoadLevel lines; 2 means one reload.
	/// </summary>
	int Loads(TestGame game, string scene) => game.Log.Count(l => l == "LoadLevel " + scene);

	[Fact]
	public void PauseStopsTheGameUntilContinueAndOffersQuitAndTheTutorial()
	{
		using TestGame game = new TestGame();
		game.StartGame();
		MainCharacter pig = game.Pig;
		AudioSource music = ((MainSoundManager)SoundManager.Instance).musicSource;
		game.Run(20);
		game.Click("bt_pause");
		Assert.Equal(State.Pause, GameManager.GameState);
		// A timeScale of 0 stops FixedUpdate and physics while Update and the GUI go on, so the
		// pig holds its x for 50 frames.
		Assert.Equal(0, Time.timeScale);
		Assert.False(music.isPlaying);
		float x = pig.transform.position.x;
		game.Run(50);
		Assert.Equal(x, pig.transform.position.x);
		Assert.True(game.Shows("bt_quit"));
		game.Click("bt_continue");
		Assert.Equal(State.Playing, GameManager.GameState);
		Assert.Equal(1, Time.timeScale);
		Assert.True(music.isPlaying);
		game.Run(10);
		Assert.True(pig.transform.position.x > x + 0.3f);
		// The back key pauses too; replaying the tutorial reloads the game in the tutorial.
		game.Key(KeyCode.Escape);
		Assert.Equal(State.Pause, GameManager.GameState);
		game.Click("bt_play_tutorial");
		// The tutorial button reloads MAIN_VIEW, which is the second load, and play resumes once
		// bt_pause shows without bt_loading.
		Assert.True(RunUntil(game, () => Loads(game, ViewManager.MAIN_VIEW) == 2, 200));
		Assert.True(RunUntil(game, () => game.Shows("bt_pause") && !game.Shows("bt_loading"), 200));
		Assert.True(GameManager.IsReplayingTutorial);
		Assert.True(game.Manager.isTutorial);
		Assert.Equal(1, Time.timeScale);
		game.Key(KeyCode.Escape);
		Assert.False(game.Shows("bt_play_tutorial"));
		game.Click("bt_quit");
		game.WaitFor(ViewManager.MAIN_MENU);
		// Quitting from the paused tutorial leaves timeScale at 1, so the pause does not carry
		// into the menu.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TutorialSpeechStopsThePigDeathInItsFireRestartsItAndItEndsPastTheFatPig()
	{
		using TestGame game = new TestGame();
		game.StartGame(0, true);
		MainCharacter pig = game.Pig;
		Assert.True(game.Manager.isTutorial);
		Assert.True(game.Manager.beesManager.disableBees);
		// A speech bubble that stops the pig shows as a 480 by 320 button covering the screen.
		Func<bool> stopped = () => game.Gui.Any(r => r.Kind == "Button" && r.Rect.width == 480 && r.Rect.height == 320);
		Assert.True(RunUntil(game, stopped, 300));
		Assert.Equal("speech1", GameObject.Find("speech(Clone)").renderer.material.mainTexture.name);
		float x = pig.transform.position.x;
		game.Run(100);
		Assert.Equal(x, pig.transform.position.x);
		// Tapping the screen's centre removes the bubble and lets the pig walk on.
		game.Click(240, 160);
		game.Run(20);
		Assert.Null(GameObject.Find("speech(Clone)"));
		Assert.True(pig.transform.position.x > x + 0.3f);
		// The second bubble does not stop the pig.
		Assert.True(RunUntil(game, () => GameObject.Find("speech(Clone)") != null, 500));
		game.Run(30);
		Assert.True(pig.enabled);
		// Jumping at once from the stop before the fire hat misses it: its fire kills, and the
		// tutorial restarts at once, with no continue screen.
		for (int stop = 0; stop < 2; stop++) {
			Assert.True(RunUntil(game, stopped));
			game.Click(240, 160);
		}
		Assert.True(RunUntil(game, () => pig.enabled, 100));
		Tap(game, 10);
		Assert.True(RunUntil(game, () => pig.isDead, 1000));
		Assert.Equal(PigTypeOfDeath.FellFire, pig.typeOfDeath);
		// One frame later the game is over and loading, with no continue button; the tutorial then
		// reloads MAIN_VIEW.
		game.Run(1);
		Assert.Equal(State.GameOver, GameManager.GameState);
		Assert.True(game.Shows("bt_loading") && !game.Shows("bt_continue_game2"));
		Assert.True(RunUntil(game, () => Loads(game, ViewManager.MAIN_VIEW) == 2, 100));
		Assert.True(RunUntil(game, () => GameManager.GameState == State.Playing, 200));
		// The reload makes a new pig, so it is fetched again; it starts near x 0.
		pig = game.Pig;
		Assert.True(game.Manager.isTutorial);
		Assert.True(pig.transform.position.x < 1);
		// Walking, the pig takes the hat, which puts the fire out, then the fat pig at level 2's end;
		// past it the tutorial ends, and the big pig runs on for two levels.
		Assert.True(RunUntil(game, () => { if (stopped()) game.Click(240, 160); return pig.isBigPig; }, 3000));
		Assert.Equal(1, game.Manager.statsManager.fireHatsUsed);
		Assert.True(RunUntil(game, () => !game.Manager.isTutorial, 300));
		Assert.True(pig.isBigPig);
		// Once the tutorial ends, bees are back on and platformPoolFrom is 0.
		Assert.False(game.Manager.beesManager.disableBees);
		Assert.Equal(0, game.Manager.levelManager.platformPoolFrom);
		// The big pig shrinks two levels on, at level 5.
		Assert.True(RunUntil(game, () => !pig.isBigPig, play: true));
		Assert.Equal(5, game.Manager.currentLevel);
		Assert.Equal(State.Playing, GameManager.GameState);
	}
}
