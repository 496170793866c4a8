/*
 * Builds the boss with BossScene.Build in a fresh scene and drives it only through Host.Run and
 * Host.Step, calling the collision handlers directly because the stub simulates no physics. Each
 * test then checks what the scripts leave behind: Status fields, which tagged objects are still
 * active, sprite colours and animations, and the lines the scripts print, which SceneTest captures
 * as Log. Game time is cumulative across Run calls within a test, so the expected values depend on
 * the sum of the earlier waits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BossTests : SceneTest {
	readonly GameObject boss;
	/// <summary>
	/// The base SceneTest constructor runs first and resets the scene, so Build fills an empty
	/// scene and the boss starts at time 0.
	/// </summary>
	public BossTests() { boss = BossScene.Build(); }
	Boss1 Boss => boss.GetComponent<Boss1>();
	GameObject Eye => Boss.boss1eye;
	/// <summary>
	/// Children are indexed in the order Build parents them: 0 is the eye, 1 and 2 are the left and
	/// right pods, 3 is the hitbox and 4 is the base.
	/// </summary>
	GameObject Child(int index) => boss.transform.GetChild(index).gameObject;

	/// <summary>
	/// Added to the manager object so the death test can see whether a BossDead message reached it.
	/// </summary>
	class Manager : MonoBehaviour {
		public bool told;
		public void BossDead() { told = true; }
	}

	[Fact]
	public void AttackCycleShootsWarmsAndOpensTheEye() {
		// FindGameObjectsWithTag returns only objects that are active in the hierarchy, so
		// inactive prefabs and pooled minions are not counted.
		int Minions() => GameObject.FindGameObjectsWithTag("enemy").Length;
		GameObject[] Worms() => GameObject.FindGameObjectsWithTag("warmhead");
		bool EyeOpen() => Eye.GetComponent<exSpriteAnimation>().playing;
		// The waits add up to 3, 5, 6.5, 8.5, 14.5, 23.5 and 27.5 s. The test expects no minions
		// at 3 s and 40 at 5 s. At 6.5 s the eye should be open with one worm. The eye should be
		// shut again at 8.5 s, two worms should exist at 14.5 s, 80 minions at 23.5 s, and three
		// worms with the eye open at 27.5 s.
		Host.Run(3);
		Assert.Equal(0, Minions());
		Host.Run(2);
		Assert.Equal(40, Minions());
		Host.Run(1.5f);
		Assert.True(EyeOpen());
		// Assert.Single fails unless exactly one worm is active.
		Assert.True(Assert.Single(Worms()).transform.position.x < 536);
		Host.Run(2);
		Assert.False(EyeOpen());
		Host.Run(6);
		Assert.Equal(2, Worms().Length);
		Assert.Equal(40, Minions());
		Host.Run(9);
		Assert.Equal(80, Minions());
		Host.Run(4);
		Assert.True(EyeOpen());
		Assert.Equal(3, Worms().Length);
	}

	[Fact]
	public void ShotOnTheShutEyeDealsOneAndFlashesEveryPart() {
		Host.Run(1);
		// Build sets the boss's life to 10, so the expected 9 is a single point from a shot on the
		// shut eye.
		Eye.GetComponent<Boss1eye>().OnTriggerEnter(Touch("shot"));
		Assert.Equal(9, Status.bosslife);
		Assert.Contains("sound bossdamage", Log);
		// Child(4) is the base, so the eye, both pods and the base must all be tinted away from
		// white.
		foreach (GameObject part in new[] { Eye, Boss.boss1pL, Boss.boss1pR, Child(4) })
			Assert.NotEqual(Color.white, part.GetComponent<exSprite>().color);
	}

	[Fact]
	public void OpenEyeDealsTenWithAJoltAndTheHitboxAlwaysOne() {
		// Set before the first Step, so the expected 20 and 19 mean ten points from the open eye
		// and one from the hitbox.
		Boss.life = 30;
		// By the first test's timeline, the eye is open at 6.5 s.
		Host.Run(6.5f);
		Eye.GetComponent<Boss1eye>().OnCollisionEnter(Hit("shot"));
		Assert.Equal(20, Status.bosslife);
		Assert.Contains("sound bosseye", Log);
		// Build never places the boss, so it starts at x 0, and the jolt is expected to leave it
		// at x 8.
		Assert.Equal(8, boss.transform.position.x);
		// Waits past the 0.4 s window that the next test checks, so the hitbox hit is not ignored.
		Host.Run(0.5f);
		Child(3).GetComponent<Boss1hit>().OnCollisionEnter(Hit("shot"));
		Assert.Equal(19, Status.bosslife);
	}

	[Fact]
	public void HitsWithinPointFourSecondsAreIgnored() {
		// The hits land at 1.0, 1.3 and 1.5 s. The second is 0.3 s after the first and must be
		// ignored. The third must count, which it can only do if the ignored hit did not restart
		// the window, since it came only 0.2 s after that ignored hit.
		Host.Run(1);
		Boss1hit hitbox = Child(3).GetComponent<Boss1hit>();
		hitbox.OnTriggerEnter(Touch("shot"));
		Host.Run(0.3f);
		hitbox.OnTriggerEnter(Touch("shot"));
		Assert.Equal(9, Status.bosslife);
		Host.Run(0.2f);
		hitbox.OnTriggerEnter(Touch("shot"));
		Assert.Equal(8, Status.bosslife);
	}

	[Fact]
	public void DeathAtZeroClearsTheFightFadesAndDestroysTheBoss() {
		// The eye is kept in a local variable because Boss.boss1eye can no longer be reached once
		// the boss is destroyed.
		Manager manager = Boss.manager.AddComponent<Manager>();
		GameObject eye = Eye;
		Boss.life = 3;
		// At 7 s the eye is open, so the eye hit deals 10 and should leave 0 from a life of 3, not
		// a negative value.
		Host.Run(7);
		GameObject worm = GameObject.FindWithTag("warmhead");
		eye.GetComponent<Boss1eye>().OnTriggerEnter(Touch("shot"));
		Assert.Equal(0, Status.bosslife);
		Assert.False(Status.Fbossliving);
		Assert.True(manager.told);
		Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
		// The stub's == operator treats a destroyed object as null, which is what makes worm ==
		// null and boss == null meaningful checks.
		Host.Run(1);
		Assert.True(worm == null);
		Assert.InRange(eye.GetComponent<exSprite>().color.a, 0.7f, 0.8f);
		// The killing hit is at 7.0 s, so the boss must still exist at 10.9 s and be gone by 11.1
		// s, about 4 s later. The eye goes with it because the stub's Destroy also destroys
		// children.
		Host.Run(2.9f);
		Assert.True(boss != null);
		Host.Run(0.2f);
		Assert.True(boss == null && eye == null);
	}

	[Fact]
	public void PodShotSendsMinionsFromItsFixedPoint() {
		// The first Step runs Start on every script before anything else, so the pod is ready when
		// it receives Shot.
		Host.Run(0.1f);
		Boss.boss1pL.SendMessage("Shot", 3);
		Assert.True(Boss.boss1pL.GetComponent<exSpriteAnimation>().playing);
		Host.Run(1);
		GameObject[] minions = GameObject.FindGameObjectsWithTag("enemy");
		Assert.Equal(3, minions.Length);
		// All three minions are expected to start from the same point, (536, 184), rather than
		// from spread-out positions.
		Assert.All(minions, m => Assert.Equal((536f, 184f), (m.transform.position.x, m.transform.position.y)));
		Assert.False(Boss.boss1pL.GetComponent<exSpriteAnimation>().playing);
	}

	/// <summary>
	/// Fires one minion from the right pod and returns it 0.4 s into the run.
	/// </summary>
	GameObject Minion() {
		Host.Run(0.1f);
		Boss.boss1pR.SendMessage("Shot", 1);
		Host.Run(0.3f);
		return GameObject.FindWithTag("enemy");
	}

	[Fact]
	public void CacheHandsADestroyedMinionToTheNextVolley() {
		GameObject minion = Minion();
		Host.Run(0.5f);
		minion.GetComponent<EnemyABoss1>().OnTriggerEnter(Touch("shot"));
		Assert.Null(GameObject.FindWithTag("enemy"));
		// Assert.Same only passes if this volley got the deactivated minion back from
		// ObjectCacheModule's kept list instead of a new clone. Because reuse resends Start, the
		// object is expected to be launched again at z 5.
		Boss.boss1pR.SendMessage("Shot", 1);
		Host.Run(0.25f);
		Assert.Same(minion, Assert.Single(GameObject.FindGameObjectsWithTag("enemy")));
		Assert.Equal(5, minion.transform.position.z);
	}

	[Fact]
	public void MinionIsLaunchedThenPushedAtRandom() {
		GameObject minion = Minion();
		ConstantForce force = minion.GetComponent<ConstantForce>();
		Assert.Equal(5, minion.transform.position.z);
		// Compared to two decimal places of a degree: the launch force should point along (20, 30,
		// 0).
		Assert.Equal(0, Vector3.Angle(force.force, new Vector3(20, 30, 0)), 2);
		Host.Run(0.3f);
		// After another 0.3 s the minion should be at z 1 with no constant force. A few seconds
		// later a random relative force should appear.
		Assert.Equal(1, minion.transform.position.z);
		Assert.Equal(Vector3.zero, force.force);
		Host.Run(3);
		Assert.NotEqual(Vector3.zero, force.relativeForce);
	}

	/// <summary>
	/// Shot and warm hits remove the minion with the death sound. A damage hit removes it silently.
	/// </summary>
	[Theory]
	[InlineData("shot", true)]
	[InlineData("warm", true)]
	[InlineData("damage", false)]
	public void MinionHitIsRemoved(string tag, bool sound) {
		GameObject minion = Minion();
		minion.GetComponent<EnemyABoss1>().OnCollisionEnter(Hit(tag));
		Assert.False(minion.activeInHierarchy);
		Assert.Equal(sound, Log.Contains("sound enemyDead1"));
	}

	[Fact]
	public void MinionPressedOnABlockGoesAfterThousandSteps() {
		GameObject minion = Minion();
		EnemyABoss1 enemy = minion.GetComponent<EnemyABoss1>();
		Collision block = Hit("block");
		// There are 1000 stays before the Enter and 1000 after it, yet the minion must still be
		// active. The 1001st stay after the Enter then removes it. So the count has to start at
		// the Enter, or be reset by it.
		for (int i = 0; i < 1000; i++) enemy.OnCollisionStay(block);
		enemy.OnCollisionEnter(block);
		for (int i = 0; i < 1000; i++) enemy.OnCollisionStay(block);
		Assert.True(minion.activeInHierarchy);
		enemy.OnCollisionStay(block);
		Assert.False(minion.activeInHierarchy);
		Assert.Contains("sound enemyDead1", Log);
	}

	/// <summary>
	/// Starts one worm from the left pod and returns its head 0.32 s into the run.
	/// </summary>
	GameObject Worm() {
		Host.Run(0.1f);
		Boss.boss1pL.SendMessage("Warm");
		Host.Run(0.22f);
		return GameObject.FindWithTag("warmhead");
	}

	static List<GameObject> Segments(GameObject head) {
		var segments = new List<GameObject>();
		// Follows the warmchild links from the head toward the tail. A destroyed link compares
		// equal to null in the stub, so the walk also ends there.
		for (GameObject s = head.GetComponent<Warmhead>().warmchild; s != null; s = s.GetComponent<Warmbody>().warmchild) segments.Add(s);
		return segments;
	}

	[Fact]
	public void PodWarmSpawnsOneWormOfElevenSegments() {
		GameObject head = Worm();
		Assert.Single(GameObject.FindGameObjectsWithTag("warmhead"));
		// Segment offsets are expected to be 15, 30, and so on up to 165 for the eleven segments.
		Assert.Equal(Enumerable.Range(1, 11).Select(i => i * 15), Segments(head).Select(s => s.GetComponent<Warmbody>().offsetTime));
	}

	[Fact]
	public void WormFliesStraightAtDepthFiveThenTurnsTowardThePlayer() {
		// Read before the worm is made, so the worm is expected to take the next index. For
		// example, 9 here means the worm uses index 0, with factor 0.05.
		int index = Status.BossWarmIndex();
		float[] cfactors = { 0.05f, 0.007f, 0.02f, 0.005f, 0.01f, 0.009f, 0.04f, 0.008f, 0.009f, 0.03f };
		GameObject head = Worm();
		var trail = new List<Vector3>();
		// trail[i] is the head's position after i steps. After the loop the head has taken 20
		// steps, so trail[5] is where it was 15 steps earlier, which matches the first segment's
		// offset of 15.
		for (int i = 0; i < 20; i++) { trail.Add(head.transform.position); Host.Step(); }
		Vector3 segment = head.GetComponent<Warmhead>().warmchild.transform.position;
		Assert.Equal((trail[5].x, trail[5].y), (segment.x, segment.y));
		Assert.Equal(5.15f, segment.z, 3);
		Assert.Equal(5, head.transform.position.z);
		// Over these 20 steps the head should fly straight along (-20, 30, 0), the mirror of the
		// right minion's launch direction.
		Assert.Equal(0, Vector3.Angle(trail[19] - trail[0], new Vector3(-20, 30, 0)), 2);
		Host.Run(1);
		Vector3 player = GameObject.FindWithTag("Player").transform.position;
		Vector3 before = head.transform.position;
		Host.Step();
		Vector3 middle = head.transform.position;
		Host.Step();
		Vector3 after = head.transform.position;
		Assert.Equal(0, after.z);
		Assert.Equal(3, (after - middle).magnitude, 3);
		// The player stands at (640, 64, 0) from Build. Each step should move the head 3 units at
		// depth 0 and turn its heading by the worm's factor times the angle between that heading
		// and the direction to the player.
		Assert.Equal(cfactors[(index + 1) % 10] * Vector3.Angle(middle - before, player - middle), Vector3.Angle(after - middle, middle - before), 2);
	}

	[Fact]
	public void BossWarmIndexCountsZeroToNineThenAgain() {
		int first = Status.BossWarmIndex();
		// Status is static and Host.Reset does not clear it, so the test starts from whatever
		// index it finds. The eleven calls that follow must wrap from 9 back to 0.
		Assert.Equal(Enumerable.Range(1, 11).Select(i => (first + i) % 10), Enumerable.Range(0, 11).Select(_ => Status.BossWarmIndex()));
	}

	[Fact]
	public void WormHeadFlashesTwiceThenDiesTailward() {
		GameObject head = Worm();
		List<GameObject> parts = Segments(head).Prepend(head).ToList();
		Warmhead warmhead = head.GetComponent<Warmhead>();
		warmhead.Hit();
		warmhead.Hit();
		Assert.Equal(1, warmhead.life);
		Assert.NotEqual(Color.white, head.GetComponent<exSprite>().color);
		Host.Run(0.5f);
		warmhead.Hit();
		Host.Run(0.5f);
		warmhead.Hit();
		Assert.Equal(0, warmhead.life);
		Assert.Equal(2, Regex.Matches(Log, "sound warmdamage").Count);
		// 0 works as the unset marker because Host.time is above 0 after any Step. Thirty steps
		// are 0.6 s.
		var deadAt = new double[12];
		for (int k = 0; k < 30; k++) {
			Host.Step();
			for (int i = 0; i < 12; i++) if (parts[i] == null && deadAt[i] == 0) deadAt[i] = Host.time;
		}
		Assert.DoesNotContain(0.0, deadAt);
		// Equality with the distinct times in sorted order means the times strictly increase in
		// part order, so the head dies first and each segment dies after the one in front of it.
		Assert.Equal(deadAt.Distinct().OrderBy(t => t), deadAt);
		Assert.Equal(12, Regex.Matches(Log, "sound warmdead").Count);
	}

	[Fact]
	public void KilledSegmentTakesItsTailAndLeavesTheRest() {
		GameObject head = Worm();
		List<GameObject> segments = Segments(head);
		// Segment index 3 is the fourth segment. It and the seven behind it, indices 3 to 10, are
		// expected to go, while the head and the first three stay.
		Warmbody body = segments[3].GetComponent<Warmbody>();
		body.Hit();
		Assert.Equal(0, body.life);
		Assert.Contains("sound warmdamage", Log);
		Host.Run(0.5f);
		body.Hit();
		Host.Run(1);
		Assert.True(head != null && segments.Take(3).All(s => s != null));
		Assert.True(segments.Skip(3).All(s => s == null));
		Assert.Null(segments[2].GetComponent<Warmbody>().warmchild);
	}

	[Fact]
	public void SetBadTargetReportsEachPartsOwnTarget() {
		Boss1p pod = Boss.boss1pL.GetComponent<Boss1p>();
		Boss1eye eye = Eye.GetComponent<Boss1eye>();
		Boss1hit hitbox = Child(3).GetComponent<Boss1hit>();
		EnemyABoss1 minion = pod.enemy.GetComponent<EnemyABoss1>();
		Warmhead head = pod.warm.GetComponent<Warmhead>();
		Warmbody body = head.body.GetComponent<Warmbody>();
		// Each part's own badTarget field should be copied into the shared Status.badTarget. The
		// minion, head and body are the inactive prefabs, so their methods are called directly.
		eye.badTarget = "eye"; eye.SetBadTarget(); Assert.Equal("eye", Status.badTarget);
		hitbox.badTarget = "hit"; hitbox.SetBadTarget(); Assert.Equal("hit", Status.badTarget);
		minion.badTarget = "minion"; minion.SetBadTarget(); Assert.Equal("minion", Status.badTarget);
		head.badTarget = "head"; head.SetBadTarget(); Assert.Equal("head", Status.badTarget);
		body.badTarget = "body"; body.SetBadTarget(); Assert.Equal("body", Status.badTarget);
	}
}
