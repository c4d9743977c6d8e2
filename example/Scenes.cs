// Builds the game's two scenes, MenuScene and GamePlayScene, from the real script classes, as the
// engine would load them. Sprites and sounds are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static void Register() {
		Engine.RegisterScene("MenuScene", BuildMenu);
		Engine.RegisterScene("GamePlayScene", BuildGamePlay);
	}

	static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		if (parent != null) {
			o.transform.parent = parent.transform;
		}
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static BoxCollider2D Box(GameObject o, float width, float height, bool trigger, float offsetX = 0, float offsetY = 0) {
		BoxCollider2D box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(offsetX, offsetY);
		box.isTrigger = trigger;
		return box;
	}

	static Rigidbody2D Body(GameObject o, bool kinematic, float gravityScale = 1) {
		Rigidbody2D body = o.AddComponent<Rigidbody2D>();
		body.isKinematic = kinematic;
		body.gravityScale = gravityScale;
		return body;
	}

	static SpriteRenderer Sprite(GameObject o) {
		o.AddComponent<Animator>();
		return o.AddComponent<SpriteRenderer>();
	}

	static Button Button(string name, GameObject parent, System.Action handler) {
		Button button = Make(name, 0, 0, parent).AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(handler);
		return button;
	}

	static void BuildMenu() {
		GameObject camera = Make("Main Camera", 0, 0, null, "MainCamera");
		camera.AddComponent<Camera>();
		MainMenuCamera tour = camera.AddComponent<MainMenuCamera>();
		tour.listPoint = new[] { new Vector2(0, 0), new Vector2(3, 0), new Vector2(3, 1.5f) };
		tour.speed = 1.5f;
		tour.iconPress = Make("Icon", 0, -1, camera).AddComponent<SpriteRenderer>();
		tour.listBuletHole = new GameObject[3];
		for (int i = 0; i < tour.listBuletHole.Length; i++) {
			tour.listBuletHole[i] = Make("BulletHole", i - 1, 1, camera);
			tour.listBuletHole[i].SetActive(false);
		}

		GameObject menu = Make("Menu", 0, 0);
		MainMenuButtonScript buttons = menu.AddComponent<MainMenuButtonScript>();
		buttons.spSoundOn = new Sprite { name = "sound_on" };
		buttons.spSoundOff = new Sprite { name = "sound_off" };
		buttons.buttonSound = Button("Sound", menu, buttons.ButtonSoundClicked);
		Button("Rate", menu, buttons.ButtonRateClicked);
		Button("Play", menu, buttons.ButtonPlayClicked);
	}

	static void BuildGamePlay() {
		GameObject background = Make("Background", 0, 0, null, "Background");
		for (float x = -4; x <= 52; x += 2) {
			if (x != 20) {
				Box(Make("bottom", x, -2, background), 2, 1, false);
			}
		}
		Make("Bottom", 20, -3.2f).AddComponent<BGTriggerScript>();
		Box(GameObject.Find("Bottom"), 2, 1, true);

		BuildHero();
		BuildCamera();
		BuildLevel();
		BuildCanvas();
	}

	static void BuildHero() {
		GameObject hero = Make("Character", -5, -1, null, "Hero");
		Body(hero, false);
		hero.AddComponent<AudioSource>().clip = new AudioClip { name = "hero_die" };
		hero.AddComponent<Animator>();
		HeroScript script = hero.AddComponent<HeroScript>();
		script.boxCheck = Box(hero, 0.5f, 1, true);
		Box(Make("Feet", -5, -1.35f, hero), 0.4f, 0.3f, false);
		script.topBody = Make("Top", -5, -0.8f, hero);
		Sprite(script.topBody);
		script.topBody.AddComponent<HeroTopScript>();
		script.bottomBody = Make("Legs", -5, -1.2f, hero);
		Sprite(script.bottomBody);
		script.bottomBody.AddComponent<HeroBottomScript>();
		script.gunExplosive = Make("Gun", -5.6f, -0.8f, hero);
		script.gunExplosive.AddComponent<Animator>();

		GameObject bullet = Make("HeroBullet", 0, 0, null, "Bullet");
		HeroBulletScript bulletScript = bullet.AddComponent<HeroBulletScript>();
		bulletScript.rigid = Body(bullet, false, 0);
		bulletScript.animator = bullet.AddComponent<Animator>();
		Box(bullet, 0.2f, 0.1f, true);
		script.bulletClone = Engine.Prefab(bullet);

		GameObject bomb = Make("HeroBomb", 0, 0);
		HeroBombScript bombScript = bomb.AddComponent<HeroBombScript>();
		bombScript.rigid = Body(bomb, false);
		bombScript.bombEXClip = new AudioClip { name = "bomb_explosion" };
		bomb.AddComponent<AudioSource>();
		bomb.AddComponent<Animator>();
		Box(bomb, 0.2f, 0.2f, false);
		Box(Make("Blast", 0, 0, bomb), 0.3f, 0.3f, true);
		script.bomClone = Engine.Prefab(bomb);

		GameObject knife = Make("KnifeCheck", -5, -1);
		knife.AddComponent<KnifeCheckScript>();
		Box(knife, 0.5f, 0.8f, true, -0.3f, 0);
		GameObject care = Make("CareCheck", -5, -1);
		care.AddComponent<CareCheckScript>();
		Box(care, 3, 2, true);
	}

	static void BuildCamera() {
		GameObject camera = Make("Main Camera", 0, -0.15f, null, "MainCamera");
		camera.AddComponent<Camera>().orthographicSize = 2.4f;
		camera.AddComponent<CameraScript>().offsetX = -1.5f;
		Body(camera, true);
		Box(camera, 0.4f, 3, true, -4.6f, 0);
		Zone("Open", camera, 4.8f, 0, 0.6f, 6);
		Zone("Remove", camera, -5.6f, 0, 0.6f, 6);
		Zone("RemoveEnemy", camera, -7, 0, 0.4f, 6);
		Zone("Top", camera, 0, 3, 10, 0.6f);
	}

	static void Zone(string name, GameObject camera, float x, float y, float width, float height) {
		GameObject zone = Make(name, x, y - 0.15f, camera);
		zone.AddComponent<BGTriggerScript>();
		Body(zone, true);
		Box(zone, width, height, true);
	}

	static T Projectile<T>(string name, float gravityScale, float size, bool trigger) where T : MonoBehaviour {
		GameObject bullet = Engine.Prefab(Make(name, 0, 0));
		Body(bullet, false, gravityScale);
		bullet.AddComponent<Animator>();
		Box(bullet, size, size, trigger);
		return bullet.AddComponent<T>();
	}

	static GameObject Bullet(string name, EnemyBulletType type, float gravityScale) {
		EnemyBulletScript bullet = Projectile<EnemyBulletScript>(name, gravityScale, 0.2f, true);
		bullet.type = type;
		return bullet.gameObject;
	}

	static List<GameObject> soldierBullets;

	static GameObject Soldier(float x, float y, GameObject parent, bool active, EnemyType type) {
		GameObject soldier = Make("Soldier", x, y, parent, "Enemy");
		Body(soldier, false);
		Box(soldier, 0.5f, 1, false);
		Box(Make("Feet", x, y - 0.45f, soldier), 0.4f, 0.2f, true);
		soldier.AddComponent<AudioSource>();
		EnemyScript script = soldier.AddComponent<EnemyScript>();
		script.isActive = active;
		script.listTypeRandoms.Add(type);
		script.listSounds.Add(new AudioClip { name = "enemy_scare" });
		script.listSounds.Add(new AudioClip { name = "enemy_die" });
		script.enemySprite = Make("Sprite", x, y, soldier);
		script.spriteRenderer = Sprite(script.enemySprite);
		script.gunExplosive = Make("Gun", x - 0.5f, y + 0.25f, soldier);
		script.gunExplosive.AddComponent<Animator>();
		script.bulletClones = soldierBullets;
		return soldier;
	}

	static void BuildLevel() {
		// One prefab a bullet, indexed by EnemyType.
		soldierBullets = new List<GameObject> {
			Bullet("ShotGunBullet", EnemyBulletType.GunBullet, 0),
			Bullet("BazookaBullet", EnemyBulletType.Bazooka, 0),
			Bullet("AkBullet", EnemyBulletType.GunBullet, 0),
			Bullet("EnemyBomb", EnemyBulletType.Bomb, 1),
			Bullet("SitBomb", EnemyBulletType.BombSit, 1),
			Bullet("Shell", EnemyBulletType.Tank, 0)
		};
		GameObject sign = Make("Sign", 8, -0.5f);
		sign.AddComponent<SpriteRenderer>().enabled = false;
		Box(Make("marker", 8, -0.5f, sign, "open"), 0.2f, 0.2f, true);
		Box(Make("Cloud", 5, 0.6f, null, "remove"), 0.4f, 0.3f, true);
		GameObject bush = Make("Bush", 7, -1.3f);
		bush.AddComponent<SpriteRenderer>();
		Box(Make("marker", 7, -2.1f, bush, "remove"), 0.2f, 0.2f, true);

		Soldier(6, -1, null, false, EnemyType.ShotGun);
		GameObject careGroup = Make("CareGroup", 10, 0);
		Soldier(10, -1, careGroup, false, EnemyType.Ak).GetComponent<EnemyScript>().careCheck = new EnemyScript.CareCheck { isCare = true, isCheckCare = true };
		Soldier(11.2f, -1, careGroup, false, EnemyType.Bazooka).GetComponent<EnemyScript>().careCheck = new EnemyScript.CareCheck { isCare = true };

		GameObject barrel = Make("Barrel", 14, -1.1f, null, "Obs");
		Sprite(barrel);
		ObsScript obs = barrel.AddComponent<ObsScript>();
		obs.maxStage = 2;
		obs.heath = 3;
		obs.listColliderEnable = new List<Collider2D> { Box(barrel, 0.6f, 0.8f, false), Box(barrel, 0.6f, 0.7f, false, 0, -0.05f) };

		Make("fixoffset_cam", 26, -0.5f).AddComponent<BGUpdateOffsetScript>().maxOffset = new Vector2(46, 0);
		Box(GameObject.Find("fixoffset_cam"), 0.2f, 3, true);
		Box(Make("ForceJump", 29, -1), 0.3f, 1, true);
		Box(Make("CanHide", 39, -1), 3, 1, true);

		GameObject group = Make("EnemyGroup", 0, 0);
		EnemyGroupScript groupScript = group.AddComponent<EnemyGroupScript>();
		groupScript.enemyClone = Engine.Prefab(Soldier(0, 0, null, true, EnemyType.ShotGun));

		GameObject tank = Make("Tank", 37, -1.05f, null, "Tank");
		Body(tank, true);
		Box(tank, 1.6f, 0.9f, true);
		TankScript tankScript = tank.AddComponent<TankScript>();
		tankScript.hearth = 5;
		tankScript.move = true;
		tankScript.enemySprite = Make("Sprite", 37, -1.05f, tank);
		tankScript.spriteRenderer = Sprite(tankScript.enemySprite);
		tankScript.gunExplosive = Make("Gun", 36.1f, -0.85f, tank);
		tankScript.gunExplosive.AddComponent<Animator>();
		tankScript.bulletClones = soldierBullets[(int)EnemyType.Tank];

		GameObject plane = Make("Plane", 0, 0);
		Body(plane, true);
		Box(plane, 1.2f, 0.5f, true);
		PlaneScript planeScript = plane.AddComponent<PlaneScript>();
		planeScript.heath = 5;
		planeScript.speed = 1.5f;
		planeScript.spriteRenderer = plane.AddComponent<SpriteRenderer>();
		planeScript.fanSpriteRenderer = Sprite(Make("Fan", 0, 0.3f, plane));
		planeScript.bombClone = Bullet("PlaneBomb", EnemyBulletType.BombPlane, 1);

		GameObject gate = Make("Gate", 32, -0.5f);
		Box(gate, 0.5f, 4, true);
		GateRandomEnemyScript gateScript = gate.AddComponent<GateRandomEnemyScript>();
		gateScript.maxOffset = new Vector3(34, 0, 0);
		gateScript.numberEnemy = 3;
		gateScript.numberInScreen = 2;
		gateScript.timeEnemyEnter = 1.5f;
		gateScript.planes.Add(new GateRandomEnemyScript.PlaneEnter { plane = Engine.Prefab(plane), timeDelay = 2, deltaY = 0.45f });
		gateScript.tanks.Add(new GateRandomEnemyScript.TankEnter { tank = tank, timeDelay = 3 });

		GameObject boss = Make("Boss", 30, -0.9f, null, "Boss");
		Body(boss, false);
		Box(boss, 1.2f, 1.2f, false);
		BossScript bossScript = boss.AddComponent<BossScript>();
		bossScript.spriteRenderer = Sprite(Make("Sprite", 30, -0.9f, boss));
		bossScript.listGunEX = new List<GameObject>();
		for (int i = 0; i < 5; i++) {
			GameObject gun = Make("Gun" + i, 29.4f, -0.6f + i * 0.2f, boss);
			gun.AddComponent<Animator>();
			bossScript.listGunEX.Add(gun);
		}
		bossScript.bombClone = BossBullet("BossBomb", BossBulletType.Bomb, 1, false);
		bossScript.missleClone = BossBullet("Missile", BossBulletType.Missle, 0, true);
	}

	static GameObject BossBullet(string name, BossBulletType type, float gravityScale, bool trigger) {
		BossBulletScript bullet = Projectile<BossBulletScript>(name, gravityScale, 0.3f, trigger);
		bullet.type = type;
		return bullet.gameObject;
	}

	static void BuildCanvas() {
		GameObject canvas = Make("Canvas", 0, 0);
		CanvasScript script = canvas.AddComponent<CanvasScript>();
		script.control = Make("Controls", 0, 0, canvas);
		script.textHeath = Make("HealthText", 0, 0, canvas).AddComponent<Text>();
		script.textBomb = Make("BombText", 0, 0, canvas).AddComponent<Text>();

		script.pauseLayer = Make("PauseLayer", 0, 0, canvas);
		PauseScript pause = script.pauseLayer.AddComponent<PauseScript>();
		pause.spSoundOn = new Sprite { name = "sound_on" };
		pause.spSoundOff = new Sprite { name = "sound_off" };
		pause.buttonSound = Button("Sound", script.pauseLayer, pause.ButtonSoundClicked);
		Button("Continue", script.pauseLayer, pause.ButtonContinueClicked);
		Button("Home", script.pauseLayer, pause.ButtonHomeClicked);

		script.gameOverLayer = Make("GameOverLayer", 0, 0, canvas);
		GameOverScript gameOver = script.gameOverLayer.AddComponent<GameOverScript>();
		Button("Home", script.gameOverLayer, gameOver.ButtonHomeClicked);
		Button("Replay", script.gameOverLayer, gameOver.ButtonReplay);

		script.rateLayer = Make("RatePanel", 0, 0, canvas);
		RatePannelScript rate = script.rateLayer.AddComponent<RatePannelScript>();
		Button("Yes", script.rateLayer, () => rate.ButtonClicked(true));
		Button("No", script.rateLayer, () => rate.ButtonClicked(false));
		script.rateLayer.SetActive(false);
	}
}
