/*
 * Checks enemy behaviour in the gameplay scene: soldiers that wake and fire, the care group's
 * shared scare, the gate wave with its plane and tank, the boss's missiles and a staged barrel.
 * Time moves by Engine.Run, Engine.Frame or Until. Assert.False on an object relies on the stub's
 * implicit bool, which turns false once the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnemyTests {
	// Runs frames until the condition holds, at most the given seconds.
	static void Until(System.Func<bool> condition, float seconds) {
		// The cap is seconds / frameTime compared as a float, so a quotient of 12.5 allows 13
		// frames. The condition is checked before each frame and once more by the assert, so a
		// lambda with side effects, as in J15, runs one extra time.
		for (int i = 0; i < seconds / Engine.frameTime && !condition(); i++) {
			Engine.Frame();
		}
		Assert.True(condition(), "not seen in time");
	}

	static EnemyScript CareSoldier(int index) {
		return GameObject.Find("CareGroup").transform.GetChild(index).GetComponent<EnemyScript>();
	}

	// The hero walks into the gate; the camera has passed the fixoffset marker on the way.
	static EnemyGroupScript EnterGate() {
		Play.Game();
		Play.Put(31);
		Play.Hold("Horizontal", 1, 0.5f);
		return Play.Get<EnemyGroupScript>("EnemyGroup");
	}

	[Fact]
	public void J12_SoldierWakesAtTheOpenZoneTurnsToTheHeroAndFires() {
		Play.Game();
		EnemyScript soldier = Play.Get<EnemyScript>("Soldier");
		Assert.False(soldier.isActive);
		Play.Put(2.5f);
		Assert.True(soldier.isActive);
		Until(() => GameObject.Find("ShotGunBullet(Clone)"), 10);
		Assert.Equal(1, soldier.transform.localScale.x);
		// Assert.Equal on Vector2 goes through the stub's Equals, which accepts a difference under
		// 1e-5, so the bullet must fly at 4 to the left.
		Assert.Equal(new Vector2(-4, 0), GameObject.Find("ShotGunBullet(Clone)").GetComponent<Rigidbody2D>().velocity);

		// Shot dead while its knife is on the way, it kills no one.
		Play.Game();
		soldier = Play.Get<EnemyScript>("Soldier");
		Play.Put(5.4f);
		Until(() => soldier.enemySprite.GetComponent<Animator>().triggers.Contains("knife"), 10);
		// Hit(10) lands while the knife trigger is set, and half a second later the hero must
		// still be alive.
		soldier.Hit(10);
		Engine.Run(0.5f);
		Assert.False(Play.Hero.isDie);
	}

	[Fact]
	public void J13_CareCheckScaresTheSiblings() {
		Play.Game();
		Play.Put(4);
		Assert.False(CareSoldier(1).careCheck.IsChecked());
		Play.Hold("Horizontal", 1, 2.3f);
		Engine.Run(0.6f);
		Assert.True(Play.Said("sound: enemy_scare from Soldier"));
		Assert.True(CareSoldier(0).careCheck.IsChecked());
		Assert.True(CareSoldier(1).careCheck.IsChecked());
	}

	[Fact]
	public void J14_EnemyBulletKillsTheHeroAndExplodes() {
		HeroScript hero = Play.Game();
		Play.Put(2.5f);
		Until(() => GameObject.Find("ShotGunBullet(Clone)"), 10);
		GameObject bullet = GameObject.Find("ShotGunBullet(Clone)");
		Until(() => hero.isDie, 2);
		// At the kill the bullet is stopped but still present, and it is gone 0.12 s later.
		Assert.Equal(new Vector2(0, 0), bullet.GetComponent<Rigidbody2D>().velocity);
		Engine.Run(0.12f);
		Assert.False(bullet);
		Engine.Run(0.6f);
		Assert.Equal(9, Common.GetHeath());
	}

	[Fact]
	public void J15_GateLocksTheCameraSendsItsWaveAndGivesTheCameraBack() {
		EnemyGroupScript group = EnterGate();
		CameraScript camera = Play.Get<CameraScript>("Main Camera");
		Assert.Equal(34, camera.maxOffset.x);
		Engine.Run(3.1f);
		Assert.NotEmpty(group.listRandom);
		// Precision 0 rounds to whole units, so each spawned soldier stands about 6 either side of
		// x 34, the camera limit read above.
		Assert.All(group.listRandom, s => Assert.Equal(6, Mathf.Abs(s.transform.position.x - 34), 0));
		Assert.Contains(EnemyType.Bomb, group.listRandom[0].GetComponent<EnemyScript>().listTypeRandoms);
		Assert.True(group.plane.GetComponent<PlaneScript>().isActive);
		Assert.True(group.tank.GetComponent<TankScript>().isActive);
		group.plane.GetComponent<PlaneScript>().Hit(5);
		group.tank.GetComponent<TankScript>().Hit(5);
		int killed = 0;
		// Each pass hits every living soldier and counts the hit, until no Gate can be found; a
		// soldier hit again before its isDie turns true would be counted again.
		Until(() => {
			foreach (GameObject soldier in group.listRandom) {
				if (soldier && !soldier.GetComponent<EnemyScript>().isDie) {
					soldier.GetComponent<EnemyScript>().Hit(10);
					killed++;
				}
			}
			return !GameObject.Find("Gate");
		}, 30);
		Assert.Equal(46, camera.maxOffset.x);
		Assert.True(killed >= 3);
		// Passes only when gateScript compares equal to null.
		Assert.Equal(0, group.gateScript == null ? 0 : -1);
	}

	[Fact]
	public void J16_PlaneFollowsTheHeroDropsThreeBombsAndFallsWhenShotDown() {
		EnemyGroupScript group = EnterGate();
		HeroScript hero = Play.Hero;
		Until(() => Play.All("PlaneBomb(Clone)").Length > 0, 30);
		PlaneScript plane = group.plane.GetComponent<PlaneScript>();
		Assert.Equal(hero.transform.position.x, plane.transform.position.x, 0);
		HashSet<GameObject> bombs = new HashSet<GameObject>();
		// Sixty frames of clones go into a HashSet, so a bomb seen in many frames counts once and
		// exactly three distinct bombs must appear.
		for (int i = 0; i < 60; i++) {
			bombs.UnionWith(Play.All("PlaneBomb(Clone)"));
			Engine.Frame();
		}
		Assert.Equal(3, bombs.Count);
		plane.Hit(1);
		Assert.Equal(Color.red, plane.spriteRenderer.color);
		plane.Hit(4);
		Engine.Run(0.2f);
		// Abs accepts a tilt either way; the stub keeps the angle's sign as given.
		Assert.Equal(45, Mathf.Abs(plane.transform.localRotation.eulerAngles.z));
		Assert.False(plane.GetComponent<Rigidbody2D>().isKinematic);
		Until(() => !plane, 3);
	}

	[Fact]
	public void J17_TankFiresTwoShellsAndDies() {
		EnemyGroupScript group = EnterGate();
		TankScript tank = group.tank.GetComponent<TankScript>();
		Until(() => Play.All("Shell(Clone)").Length > 0, 20);
		Assert.Equal(5, Mathf.Abs(Play.All("Shell(Clone)")[0].GetComponent<Rigidbody2D>().velocity.x));
		HashSet<GameObject> shells = new HashSet<GameObject>();
		for (int i = 0; i < 25; i++) {
			shells.UnionWith(Play.All("Shell(Clone)"));
			Engine.Frame();
		}
		Assert.Equal(2, shells.Count);
		for (int i = 0; i < 5; i++) {
			tank.Hit(1);
		}
		Engine.Run(1);
		Assert.False(tank);
	}

	[Fact]
	public void J18_BossWakesAndThrowsMissilesThatKillTheHero() {
		HeroScript hero = Play.Game();
		BossScript boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<BossScript>();
		Play.Put(24);
		Assert.True(boss.isActive);
		Until(() => Play.All("FollowBomb").Length == 4, 15);
		Until(() => hero.isDie, 3);
		Assert.True(Play.Said("sound: hero_die from Character"));
	}

	[Fact]
	public void J19_ObstacleGoesThroughItsStagesAndExplodes() {
		Play.Game();
		Play.Put(13);
		ObsScript obs = Play.Get<ObsScript>("Barrel");
		for (int i = 0; i < 3; i++) {
			Play.Press("Fire");
		}
		// Three Fire presses bring the barrel to stage 2, which swaps which of its first two
		// colliders is enabled; three more set the explosive trigger, and it is destroyed within
		// 0.2 s.
		Assert.Equal(2, obs.stage);
		Assert.False(obs.listColliderEnable[0].enabled);
		Assert.True(obs.listColliderEnable[1].enabled);
		for (int i = 0; i < 3; i++) {
			Play.Press("Fire");
		}
		Assert.Contains("explosive", obs.GetComponent<Animator>().triggers);
		Engine.Run(0.2f);
		Assert.False(obs);
	}

	[Fact]
	public void J20_ZonesWakeShowRemoveAndMoveTheCameraLimit() {
		Play.Game();
		EnemyScript soldier = Play.Get<EnemyScript>("Soldier");
		Play.Put(4);
		Assert.True(soldier.isActive);
		Assert.True(Play.Get<SpriteRenderer>("Sign").enabled);
		Assert.NotNull(GameObject.Find("Bush"));
		Play.Put(17);
		Assert.False(soldier);
		Assert.Null(GameObject.Find("Bush"));
		Assert.Equal(0, GameObject.Find("CareGroup").transform.childCount);
		Assert.Equal(5000.06f, Play.Get<CameraScript>("Main Camera").maxOffset.x);
		Play.Put(24);
		// Reaching 24 sets the limit to 46 and leaves no active fixoffset_cam to be found.
		Assert.Equal(46, Play.Get<CameraScript>("Main Camera").maxOffset.x);
		Assert.Null(GameObject.Find("fixoffset_cam"));
	}
}
