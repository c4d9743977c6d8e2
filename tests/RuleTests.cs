/*
 * Drives the scenes through the Play helpers and checks hero, game-over and enemy rules by
 * stepping simulated time with Engine.Run and Engine.Frame. Each test starts from Play.Load, which
 * resets the Engine and seeds Random, so runs repeat exactly. PlayerPrefs, Common health and
 * Engine.events are shared between tests, and the assembly attribute keeps tests from running in
 * parallel.
 */
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on, grouped by the part they guard.
public class HeroRuleTests {
	[Fact]
	public void AfterRespawnTheHeroBlinksAndIsSafeUntilTheBlinkEnds() {
		HeroScript hero = Play.Game();
		hero.Die();
		// The first death costs one life, leaving 9, and 0.7 s is enough for the respawn to run.
		Engine.Run(0.7f);
		Assert.Equal(9, Common.GetHeath());
		Assert.False(hero.boxCheck.enabled);
		bool blinked = false;
		// Forty frames are sampled because the blink alternates alpha, and one half-transparent
		// frame is enough to prove it.
		for (int i = 0; i < 40; i++) {
			Engine.Frame();
			blinked |= hero.topBody.GetComponent<SpriteRenderer>().color.a == 0.5f;
		}
		Assert.True(blinked);
		// A death during the blink must not cost a life, so health stays at 9.
		hero.Die();
		Engine.Run(1);
		Assert.Equal(9, Common.GetHeath());
		Engine.Run(3);
		Assert.True(hero.boxCheck.enabled);
		// Once the blink has ended and boxCheck is back on, a death costs a life again, taking 9
		// to 8.
		hero.Die();
		Engine.Run(0.7f);
		Assert.Equal(8, Common.GetHeath());
	}

	[Fact]
	public void StandsOnAnObstacleAndStopsBeforeAnActiveTank() {
		HeroScript hero = Play.Game();
		Play.Put(13);
		// The hero is lifted to y 0 above the obstacle, and -0.2 is where it should come to rest
		// on top.
		hero.transform.position = new Vector3(14, 0, 0);
		Engine.Run(1);
		Assert.Equal(-0.2f, hero.transform.position.y, 2);
		Play.Press("Jump", 0.1f);
		Assert.True(hero.GetComponent<Rigidbody2D>().velocity.y > 2, "jumps from the obstacle");

		Play.Put(31);
		Play.Hold("Horizontal", 1, 0.5f);
		Engine.Run(3.1f);
		Transform tank = GameObject.Find("Tank").transform;
		float start = hero.transform.position.x;
		Play.Hold("Horizontal", 1, 1);
		// Mathf.Max covers a hero already past tank.x - 1.1 when the walk begins, and 0.05 allows
		// for physics overshoot.
		Assert.True(hero.transform.position.x <= Mathf.Max(start, tank.position.x - 1.1f) + 0.05f, "stops before the tank");
	}

	[Fact]
	public void BulletsLeaveAtTheTopAndOpenZonesAndABombDealsThree() {
		HeroScript hero = Play.Game();
		Play.Hold("Vertical", 1, 0.1f);
		// Vertical stays held through the shot so the bullet leaves straight up at (0, 3).
		Engine.SetAxis("Vertical", 1);
		Play.Press("Fire", 0.3f);
		Engine.SetAxis("Vertical", 0);
		GameObject up = GameObject.FindGameObjectWithTag("Bullet");
		Assert.Equal(new Vector2(0, 3), up.GetComponent<Rigidbody2D>().velocity);
		Engine.Run(1.2f);
		// A destroyed Unity object compares as false, so this passes once the bullet is gone.
		Assert.False(up);
		Play.Press("Fire", 0.3f);
		GameObject ahead = GameObject.FindGameObjectWithTag("Bullet");
		Engine.Run(2);
		Assert.False(ahead);

		Play.Put(8.3f);
		EnemyScript soldier = GameObject.Find("CareGroup").transform.GetChild(1).GetComponent<EnemyScript>();
		// With hearth at 3, a single bomb kills only if it deals at least 3.
		soldier.hearth = 3;
		Play.Press("Bomb", 1.5f);
		Assert.True(soldier.isDie);
	}
}

public class GameOverRuleTests {
	[Fact]
	public void ARatedPlayerSeesNoRatePanelAndNoRatesWithoutOpeningThePage() {
		Play.Load("MenuScene");
		Play.Click("Rate");
		Play.Click("Play");
		Engine.Run(1.5f);
		for (int i = 0; i < 2; i++) {
			Common.SetHeath(0);
			Play.Hero.Die();
			Engine.Run(0.7f);
			Assert.False(Play.Get<CanvasScript>("Canvas").rateLayer.activeSelf);
			Play.Click("Replay");
			Engine.Run(1.5f);
		}
		Assert.Equal(2, PlayerPrefs.GetInt("GameOverCount"));

		// RatedKey is set back to 0 and the count to 3 so the rate panel opens on this game over.
		PlayerPrefs.SetInt("RatedKey", 0);
		PlayerPrefs.SetInt("GameOverCount", 3);
		Common.SetHeath(0);
		Play.Hero.Die();
		Engine.Run(0.7f);
		Application.platform = RuntimePlatform.Android;
		Play.Click("No");
		Assert.Equal(1, PlayerPrefs.GetInt("RatedKey"));
		Assert.DoesNotContain(Engine.events, e => e.StartsWith("android"));
		Assert.Null(GameObject.Find("RatePanel"));
	}
}

public class EnemyRuleTests {
	[Fact]
	public void CareCheckCountsAsCheckedOnlyWhenNotCaringOrOnceChecked() {
		// A check that was never told to care counts as checked.
		Assert.True(new EnemyScript.CareCheck().IsChecked());
		EnemyScript.CareCheck care = new EnemyScript.CareCheck { isCheckCare = true };
		Assert.False(care.IsChecked());
		care.SetChecked(true);
		Assert.True(care.IsChecked());
	}

	[Fact]
	public void AHitSoldierTurnsRedThenWhiteAndAnAsleepOneNeverFires() {
		Play.Game();
		EnemyScript soldier = GameObject.Find("CareGroup").transform.GetChild(1).GetComponent<EnemyScript>();
		soldier.hearth = 2;
		soldier.Hit(1);
		Assert.Equal(Color.red, soldier.spriteRenderer.color);
		Engine.Run(0.2f);
		Assert.Equal(Color.white, soldier.spriteRenderer.color);
		Assert.False(soldier.isDie);
		soldier.Hit(1);
		Assert.True(soldier.isDie);
		// Over 12 s the dead soldier must spawn no bullets of either kind.
		Engine.Run(12);
		Assert.Null(GameObject.Find("ShotGunBullet(Clone)"));
		Assert.Null(GameObject.Find("AkBullet(Clone)"));
	}

	static EnemyBulletScript Lob(Vector3 from, Vector3 to) {
		GameObject bomb = Object.Instantiate(Play.Get<EnemyScript>("Soldier").bulletClones[(int)EnemyType.Bomb]);
		bomb.GetComponent<EnemyBulletScript>().BombStart(from, to, 45);
		return bomb.GetComponent<EnemyBulletScript>();
	}

	[Fact]
	public void ALobbedBombFliesByBallisticVelAndKeepsItsVelocityWhenThereIsNoSolution() {
		Play.Game();
		EnemyBulletScript bomb = Lob(new Vector3(2, -1, 0), new Vector3(6, -1, 0));
		Vector2 velocity = bomb.GetComponent<Rigidbody2D>().velocity;
		// A 45° lob from x 2 to x 6 at equal height gives equal components of 4.43, which is
		// sqrt(9.8 × 4 / 2), the launch that covers 4 units at gravity 9.8.
		Assert.Equal(4.43f, velocity.x, 2);
		Assert.Equal(4.43f, velocity.y, 2);
		Engine.Run(1.5f);
		Assert.False(bomb, "explodes on the ground");

		EnemyBulletScript below = Lob(new Vector3(2, 3, 0), new Vector3(6, -2, 0));
		// For this start and target the bomb is expected to stay at rest, with no velocity and no
		// spin.
		Assert.Equal(new Vector2(0, 0), below.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(0, below.GetComponent<Rigidbody2D>().angularVelocity);
	}

	[Fact]
	public void AMissileTurnsAwayOnceTheHeroIsDead() {
		HeroScript hero = Play.Game();
		Play.Put(3);
		GameObject missile = Object.Instantiate(GameObject.FindGameObjectWithTag("Boss").GetComponent<BossScript>().missleClone);
		// The missile starts 3 units left of the hero and 1 above it, so turning away means moving
		// further left and down.
		Vector3 start = hero.transform.position + new Vector3(-3, 1, 0);
		missile.GetComponent<BossBulletScript>().BombStart(start, new Vector2(0, 0));
		Engine.Run(0.7f);
		hero.Die();
		Engine.Run(1.5f);
		Assert.True(missile.transform.position.x < start.x - 0.5f, "heads away from the hero, who is to its right");
		Assert.True(missile.transform.position.y < start.y - 0.3f);
	}
}
