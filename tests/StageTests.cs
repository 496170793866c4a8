/*
 * Each test builds one stage object by hand in a reset scene, steps the Host stub, and checks the
 * expected results: position, rotation, the sprite shown, the objects it creates, the sounds it
 * logs and the level it loads. This covers magma tiles and spawners, fire, pushers, icicles,
 * breakable blocks, chests, event flags and the scene-changing scripts. Prefabs come from
 * SceneTest.Prefab, which makes tagged, inactive objects, so only their active clones are found by
 * tag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest {

	[Fact]
	public void MagmaTilePicksItsSpriteAndTurnFromTheTouchingSides() {
		var tile = new GameObject("magma");
		tile.transform.position = new Vector3(32, 32, 0);
		exSprite sprite = tile.AddComponent<exSprite>();
		// Atlas indices 0 to 5 hold sprites A to F, and the check maps sprite.index back to its
		// name.
		sprite.atlas = new exAtlas { names = new[] { "BmagmaA0", "BmagmaB0", "BmagmaC0", "BmagmaD0", "BmagmaE0", "BmagmaF0" } };
		tile.AddComponent<exSpriteAnimation>();
		Bmagma magma = tile.AddComponent<Bmagma>();
		// Contact points lie 16 units off the tile's centre at (32, 32): (32, 48) is above, (32,
		// 16) below, (16, 32) left and (48, 32) right. One Step follows each set of contacts so
		// the script can apply it.
		void Touching((float x, float y)[] points, string shown, float turn) {
			magma.OnCollisionStay(new Collision { contacts = points.Select(p => new ContactPoint { point = new Vector3(p.x, p.y, 0) }).ToArray() });
			Host.Step();
			Assert.Equal(shown, sprite.atlas.names[sprite.index]);
			Assert.Equal(Quaternion.Euler(0, 0, turn), tile.transform.rotation);
		}
		// The expected results are: above and below give C turned 90 degrees; no contact gives F
		// unturned; left and below give D turned 90; all four sides give A turned 90.
		Touching(new[] { (32f, 48f), (32f, 16f) }, "BmagmaC0", 90);
		Touching(new (float, float)[0], "BmagmaF0", 0);
		Touching(new[] { (16f, 32f), (32f, 16f) }, "BmagmaD0", 90);
		Touching(new[] { (32f, 48f), (48f, 32f), (32f, 16f), (16f, 32f) }, "BmagmaA0", 90);
	}

	[Fact]
	public void MagmaSpawnerMakesOneEveryFreqThenGoes() {
		var generator = new GameObject("generator");
		FmagmaGenarater g = generator.AddComponent<FmagmaGenarater>();
		g.enemy = new[] { Prefab("fmagma") };
		g.freq = 0.5f;
		g.maxnum = 2;
		// With freq 0.5 and maxnum 2, the test expects two spawned objects by 1.2 s. By 3.2 s it
		// expects three, with the generator gone.
		Host.Run(1.2f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("fmagma").Length);
		Host.Run(2);
		GameObject[] spawned = GameObject.FindGameObjectsWithTag("fmagma");
		Assert.Equal(3, spawned.Length);
		Assert.True(generator == null);
		// The generator sits at the origin, so every spawn is expected within 4 units of (16, 32,
		// 0).
		Assert.All(spawned, s => Assert.InRange((s.transform.position - new Vector3(16, 32, 0)).magnitude, 0, 4));
	}

	[Fact]
	public void FireHopsAnArcAndSpins() {
		var fire = new GameObject("fire");
		fire.transform.position = new Vector3(64, 64, 0);
		fire.AddComponent<Fire>().dx = 1;
		// Run stops once it reaches the target time minus 1e-4, so this is 51 steps of 0.02 s. The
		// fire should then be near (80, 256), the top of its arc, and be back at (64, 64, 0) at
		// 3.02 s.
		Host.Run(1.02f);
		Assert.Equal(80, fire.transform.position.x, 0);
		Assert.Equal(256, fire.transform.position.y, 0);
		Host.Run(2);
		Assert.Equal(new Vector3(64, 64, 0), fire.transform.position);
		// Only the z components are compared. They should match a spin of 100 degrees per second
		// in the negative direction.
		Assert.Equal(Quaternion.Euler(0, 0, -100 * (float)Host.time).z, fire.transform.rotation.z, 3);
	}

	[Fact]
	public void PusherExtendsHoldsRetractsAndHolds() {
		var pusher = new GameObject("pusher");
		pusher.AddComponent<Pusher>();
		// Runs to the absolute time t rather than adding t to the current time.
		float At(float t) { Host.Run(t - (float)Host.time); return pusher.transform.position.x; }
		// The pusher should be partway out at 0.5 s and fully out at 32 by 1.5 s. At 2.6 s it
		// should be on the way back, and back at 0 by 3.5 s.
		Assert.InRange(At(0.5f), 12, 20);
		Assert.Equal(32, At(1.5f));
		Assert.InRange(At(2.6f), 8, 24);
		Assert.Equal(0, At(3.5f));
	}

	GameObject Icicle() {
		// Creates the sound object first so the icicle's sound can be found. The single Step runs
		// Start, after which the body is expected to be asleep.
		BossScene.Sound();
		var icicle = new GameObject("turara");
		icicle.AddComponent<Rigidbody>();
		icicle.AddComponent<Turara>().turaraBreak = Prefab("break");
		Host.Step();
		return icicle;
	}

	[Fact]
	public void IcicleShakesThenWakes() {
		GameObject icicle = Icicle();
		Rigidbody body = icicle.GetComponent<Rigidbody>();
		Assert.True(body.IsSleeping());
		// Enter comes at 0.02 s. The shake should put x at 4 and keep the body asleep until 0.62
		// s. By 0.74 s the body should be awake and x back at 0.
		icicle.SendMessage("Enter");
		Assert.Equal(4, icicle.transform.position.x);
		Host.Run(0.6f);
		Assert.True(body.IsSleeping());
		Host.Run(0.12f);
		Assert.False(body.IsSleeping());
		Assert.Equal(0, icicle.transform.position.x);
	}

	[Fact]
	public void IcicleBreaksOnAnyCollisionOrAShot() {
		GameObject icicle = Icicle();
		// A block touching the trigger must leave the icicle intact. Only a shot trigger breaks
		// it, with the ice sound and a break object at (16, 16, 0).
		icicle.GetComponent<Turara>().OnTriggerEnter(Touch("block"));
		Assert.True(icicle != null);
		icicle.GetComponent<Turara>().OnTriggerEnter(Touch("shot"));
		Assert.True(icicle == null);
		Assert.Contains("sound ice", Log);
		Assert.Equal(new Vector3(16, 16, 0), Assert.Single(GameObject.FindGameObjectsWithTag("break")).transform.position);
		GameObject other = Icicle();
		// A second icicle checks that a collision from any tag breaks it too.
		other.GetComponent<Turara>().OnCollisionEnter(Hit("block"));
		Assert.True(other == null);
	}

	[Theory]
	[InlineData("ivy", "sound ivy")]
	[InlineData("iceblock", "sound ice")]
	[InlineData("wall", null)]
	public void BlockBreaksWithTheSoundOfItsName(string name, string sound) {
		BossScene.Sound();
		var block = new GameObject(name);
		block.AddComponent<Breakblock>().breakobj = Prefab("break");
		block.SendMessage("BreakblockEnter");
		Assert.True(block == null);
		Assert.Single(GameObject.FindGameObjectsWithTag("break"));
		// With no matching name, the whole log must be free of any sound line.
		if (sound == null) Assert.DoesNotContain("sound", Log);
		else Assert.Contains(sound, Log);
	}

	[Theory]
	[InlineData("shotR", "icon2")]
	[InlineData("coin", null)]
	public void ChestOpensIntoTheIconOfItsType(string type, string icon) {
		var chest = new GameObject("takara");
		chest.transform.position = new Vector3(32, 32, 0);
		Takara takara = chest.AddComponent<Takara>();
		takara.type = type;
		// The five icon prefabs are tagged icon0 to icon4, so searching by those tags finds only
		// the active clones.
		takara.icon = Enumerable.Range(0, 5).Select(i => Prefab("icon" + i)).ToArray();
		takara.Opened();
		Assert.True(chest == null);
		GameObject[] shown = takara.icon.SelectMany(i => GameObject.FindGameObjectsWithTag(i.tag)).ToArray();
		if (icon == null) Assert.Empty(shown);
		else Assert.Equal((icon, new Vector3(48, 56, 0)), (Assert.Single(shown).tag, shown[0].transform.position));
	}

	[Fact]
	public void EventFlagIsSavedBesideTheOthers() {
		new GameObject("flag3").AddComponent<EventFlag>().index = 3;
		Host.Step();
		new GameObject("flag5").AddComponent<EventFlag>().index = 5;
		Host.Step();
		// Each flag runs its Start in its own Step. The saved array should hold 14 entries with
		// only 3 and 5 set, so the second save must keep the first flag's entry.
		bool[] saved = PlayerPrefsX.GetBoolArray("eventCleared", false, 14);
		Assert.Equal(Enumerable.Range(0, 14).Select(i => i == 3 || i == 5), saved);
		Assert.Equal(saved, Status.eventCleared);
	}

	[Fact]
	public void GotoSceneDropsTheMusicAndLoadsItsTargetAfterTheDelay() {
		var bgm = new GameObject("bgm") { tag = "bgm" };
		GotoScene gotoScene = new GameObject("goto").AddComponent<GotoScene>();
		gotoScene.target = "stage2";
		gotoScene.delay = 1;
		// SceneTest resets loadedLevelName to null. The music object must already be destroyed at
		// 0.9 s, and the level must load only after the 1 s delay.
		Host.Run(0.9f);
		Assert.True(bgm == null);
		Assert.Null(Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("stage2", Application.loadedLevelName);
	}

	[Fact]
	public void ClearEndGoesToItsTargetAfterThreeSeconds() {
		new GameObject("clearend").AddComponent<ClearEnd>();
		// The level should be loaded between 2.9 and 3.1 s.
		Host.Run(2.9f);
		Assert.Null(Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("DemoEnd", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(false, "clearend", "gameover")]
	[InlineData(true, "gallery", "gallery")]
	public void ClearAndGameOverGoBackToTheGalleryInGalleryMode(bool gallery, string clear, string gameover) {
		Status.Fgallery = gallery;
		new GameObject("clear").AddComponent<GotoClearend>();
		// Both scripts are expected to load their level within 0.6 s.
		Host.Run(0.6f);
		Assert.Equal(clear, Application.loadedLevelName);
		new GameObject("gameover").AddComponent<GotoGameover>();
		Host.Run(0.6f);
		Assert.Equal(gameover, Application.loadedLevelName);
		// Fgallery is a static field that Host.Reset does not clear, so the test turns it off
		// again.
		Status.Fgallery = false;
	}

	[Fact]
	public void BossExitSinksTo128AtThirtyTwoASecond() {
		var exit = new GameObject("exit");
		exit.transform.position = new Vector3(0, 50, 0);
		BossAExit bossExit = exit.AddComponent<BossAExit>();
		bossExit.initTime = 1;
		bossExit.Move();
		// initTime is 1, so the object should not have moved at 0.9 s. The waits then reach 3.0 s
		// and 6.0 s, and the checks there expect a y near -64 and a stop at about -128.
		Host.Run(0.9f);
		Assert.Equal(50, exit.transform.position.y);
		Host.Run(2.1f);
		Assert.InRange(exit.transform.position.y, -66, -62);
		Host.Run(3);
		Assert.InRange(exit.transform.position.y, -128.7f, -128);
	}
}
