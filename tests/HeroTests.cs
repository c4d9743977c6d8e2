/*
 * Tests the hero's movement, firing, knife, bomb and death. Each test holds and presses inputs
 * through Play and runs time with Engine.Run. It then asserts on positions, body velocity, the top
 * and bottom body states, the Common counters and the events that Play.Said finds.
 */
using UnityEngine;
using Xunit;

public class HeroTests {
	static Rigidbody2D Body { get { return Play.Hero.GetComponent<Rigidbody2D>(); } }

	[Fact]
	public void J8_WalksInRunsJumpsSitsLooksUpAndStopsAtTheScreenEdge() {
		HeroScript hero = Play.Game();
		Assert.True(hero.isStart);
		Assert.InRange(hero.transform.position.x, -2.75f, -2.6f);
		float x = hero.transform.position.x;
		Play.Hold("Horizontal", 1, 1);
		// One second of walking right must cover between 1.9 and 2.05 units, and y, rounded to two
		// decimals, stays at the ground height of -1.
		Assert.InRange(hero.transform.position.x - x, 1.9f, 2.05f);
		Assert.Equal(-1, hero.transform.position.y, 2);
		Play.Press("Jump", 0.2f);
		Assert.True(hero.transform.position.y > -0.4f);
		float rising = Body.velocity.y;
		Play.Press("Jump", 0.02f);
		// A second press while rising must not raise the vertical speed, so gravity has already
		// lowered it below the value read before.
		Assert.True(Body.velocity.y < rising, "no second jump in the air");
		Engine.Run(1);
		Assert.Equal(-1, hero.transform.position.y, 2);
		Play.Hold("Vertical", -1, 0.2f);
		Assert.Equal(HeroBottomState.SitIde, hero.bottomBody.GetComponent<HeroBottomScript>().state);
		Play.Hold("Vertical", 1, 0.2f);
		Assert.Equal(HeroTopState.LookUp, hero.topBody.GetComponent<HeroTopScript>().state);
		Play.Hold("Horizontal", -1, 3);
		// In the stub, screen x is Screen.width / 2 plus the offset from the camera in pixels, so
		// a value from 7 to 14 means the hero is held just inside the left edge.
		Assert.InRange(Camera.main.WorldToScreenPoint(hero.transform.position).x, 7, 14);
	}

	[Fact]
	public void J9_BulletKillsTheSoldierAndTheKnifeReplacesFireAtCloseRange() {
		HeroScript hero = Play.Game();
		Play.Hold("Horizontal", 1, 3);
		EnemyScript soldier = Play.Get<EnemyScript>("Soldier");
		Play.Press("Fire", 0.18f);
		// No bullet exists 0.18 s into the press; one appears 0.04 s later, 0.6 ahead of the hero.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
		Engine.Run(0.04f);
		Rigidbody2D bullet = GameObject.FindGameObjectWithTag("Bullet").GetComponent<Rigidbody2D>();
		Assert.Equal(hero.transform.position.x + 0.6f, bullet.transform.position.x, 1);
		Assert.Equal(new Vector2(4, 0), bullet.velocity);
		Engine.Run(1);
		Assert.True(soldier.isDie);
		Engine.Run(1);
		Assert.False(soldier);
		Assert.True(Play.Said("sound: enemy_die from Soldier"));

		EnemyScript checker = GameObject.Find("CareGroup").transform.GetChild(0).GetComponent<EnemyScript>();
		Play.Put(9.4f);
		Play.Press("Fire", 0.3f);
		Assert.Equal(HeroTopState.Knife, hero.topBody.GetComponent<HeroTopScript>().state);
		Assert.True(checker.isDie);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
	}

	[Fact]
	public void J10_BombCostsOneFliesAndExplodes() {
		HeroScript hero = Play.Game();
		Play.Press("Bomb", 0.1f);
		Assert.Equal(9, Common.GetBomb());
		GameObject bomb = GameObject.Find("bomb");
		Assert.Equal(5, bomb.GetComponent<Rigidbody2D>().velocity.x);
		Assert.True(bomb.transform.position.y > hero.transform.position.y);
		Engine.Run(2);
		Assert.True(Play.Said("sound: bomb_explosion from bomb"));
		Assert.False(bomb);
		Common.SetBomb(0);
		Play.Press("Bomb", 0.1f);
		Assert.Equal(0, Common.GetBomb());
		Assert.Null(GameObject.Find("bomb"));
	}

	[Fact]
	public void J11_FallingIntoTheGapKillsAndRespawnsOverTheNextGround() {
		HeroScript hero = Play.Game();
		Common.SetBomb(3);
		Play.Put(18.5f);
		Play.Hold("Horizontal", 1, 0.5f);
		Engine.Run(0.6f);
		Assert.True(hero.isDie);
		// Assert.Equal on floats without a precision compares exactly, so the dead hero's x must
		// be 22 itself.
		Assert.Equal(22, hero.transform.position.x);
		float fallen = hero.transform.position.y;
		Assert.True(Play.Said("sound: hero_die from Character"));
		Engine.Run(0.4f);
		Assert.False(hero.isDie);
		Assert.Equal(9, Common.GetHeath());
		// GetHeath drops to 9, while the bomb count, set to 3 before, comes back as 10.
		Assert.Equal(10, Common.GetBomb());
		Assert.True(hero.transform.position.y > fallen + 2);
		Engine.Run(2);
		Assert.Equal(-1, hero.transform.position.y, 2);
	}
}
