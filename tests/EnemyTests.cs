using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : SceneTest
{
	readonly GameObject panel = Make("Panel");
	readonly GameObject bulletPrefab = Engine.Prefab(Make("EnemyBullet", typeof(Rigidbody), typeof(DestroyBullet)));
	readonly Image healthBar = Make("HealthBar", typeof(Image)).GetComponent<Image>();

	// An enemy as the level holds it: a hoMove that walks it toward a waypoint, a MapMarker, and
	// the game controller that waits for it.
	GameObject Enemy<T>(Vector3 at) where T : MonoBehaviour
	{
		GameObject enemy = Make("Enemy", typeof(T), typeof(MapMarker), typeof(hoMove));
		enemy.transform.localPosition = at;
		enemy.GetComponent<hoMove>().waypoints = new[] { Make("Waypoint").transform };
		enemy.GetComponent<hoMove>().waypoints[0].localPosition = new Vector3(100f, 0f, 0f);
		var controller = Make("GameController", typeof(GamePlayController)).GetComponent<GamePlayController>();
		controller.Enemies = new[] { enemy };
		controller.LevelCompletePanel = panel;
		panel.SetActive(false);
		return enemy;
	}

	static GamePlayController Controller() => GameObject.FindWithTag("GameController").GetComponent<GamePlayController>();

	GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("EnemyBullet");

	static void Hit(GameObject enemy, string tag) => enemy.SendMessage("OnCollisionEnter", new Collision(Make(tag)));

	static void Strike(GameObject enemy, string tag) => enemy.SendMessage("OnTriggerEnter", Make(tag, typeof(BoxCollider)).GetComponent<Collider>());

	// Whether its walk moves it over the next frame.
	static bool Walks(GameObject enemy)
	{
		Vector3 before = enemy.transform.position;
		Engine.Frame();
		return Vector3.Distance(before, enemy.transform.position) > 1e-4f;
	}

	// Within range it holds its walk, and fires its first bullets a second later.
	void HoldsAndFires(GameObject enemy, int bullets)
	{
		Engine.Run(0.9f);
		Assert.False(Walks(enemy));
		Assert.Empty(Bullets());
		Engine.Run(0.2f);
		Assert.Equal(bullets, Bullets().Length);
	}

	// Down, it hides itself after the given delay, and the level is complete.
	void HidesAfter(GameObject enemy, float seconds)
	{
		Engine.Run(seconds - 0.1f);
		Assert.True(enemy.activeSelf);
		Assert.False(panel.activeSelf);
		Engine.Run(0.2f);
		Assert.False(enemy.activeSelf);
		Assert.True(panel.activeSelf);
	}

	[Fact]
	public void DestroyBulletRemovesTheBulletAfterThreeSecondsOrOnAHit()
	{
		var flying = (GameObject)Object.Instantiate(bulletPrefab, new Vector3(1f, 2f, 3f), Quaternion.identity);
		var hitting = (GameObject)Object.Instantiate(bulletPrefab, Vector3.up, Quaternion.identity);
		Engine.Frame();
		hitting.SendMessage("OnCollisionEnter", new Collision(Make("Wall")));
		Assert.True(hitting == null);
		Engine.Run(2.9f);
		Assert.True(flying != null);
		Engine.Run(0.2f);
		Assert.True(flying == null);
		Assert.True(bulletPrefab != null);
	}

	[Fact]
	public void EnemyCarShootsTwoBulletsASecondWithinFortyUnitsAndDiesOfHits()
	{
		GameObject enemy = Enemy<EnemyCarScript>(new Vector3(0f, 0f, 30f));
		var car = enemy.GetComponent<EnemyCarScript>();
		GameObject rider = Make("Rider");
		car.players = new[] { Make("Player"), Make("Gone"), rider, Make("Gone"), Make("Gone") };
		foreach (GameObject gone in GameObject.FindGameObjectsWithTag("Gone")) gone.SetActive(false);
		car.enemyBullet = bulletPrefab;
		car.enemybulletSpawn = Child(enemy, Vector3.forward).transform;
		car.enemyBulletspawn2 = Child(enemy, new Vector3(1f, 0f, 1f)).transform;
		car.enemyHealthbar = healthBar;
		car.gpc = Controller();
		car.speed = 20f;
		EnemyRobotScript.EnemyDead = 0;
		HoldsAndFires(enemy, 2);
		Near(Bullets()[0].transform.forward * 20f, Bullets()[0].GetComponent<Rigidbody>().velocity);
		Assert.Same(rider, car.Player);
		rider.transform.localPosition = new Vector3(0f, 0f, -20f);
		Assert.True(Walks(enemy));

		Hit(enemy, "PlayerBullet");
		Assert.Equal(0.65f, healthBar.fillAmount, 3);
		Strike(enemy, "PlayerHand");
		Strike(enemy, "PlayerKick");
		Strike(enemy, "DogMouth");
		Assert.Equal(0.05f, healthBar.fillAmount, 3);
		Hit(enemy, "PlayerBullet");
		Assert.False(Walks(enemy));
		Assert.False(enemy.GetComponent<MapMarker>().isActive);
		Assert.Equal(1, EnemyRobotScript.EnemyDead);
		HidesAfter(enemy, 3f);
	}

	[Fact]
	public void EnemyPlaneShootsTheHelicopterAndFallsWhenHit()
	{
		GameObject helicopter = Make("Helicopter");
		GameObject enemy = Enemy<EnemyPlaneShootingScript>(new Vector3(0f, 0f, 150f));
		enemy.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		GameObject wreck = Child(enemy);
		wreck.SetActive(false);
		var plane = enemy.GetComponent<EnemyPlaneShootingScript>();
		plane.Helicopter = helicopter;
		plane.Robobullet = bulletPrefab;
		plane.RobobulletSpawn = Child(enemy, Vector3.forward).transform;
		plane.SecondRobobulletSpawn = Child(enemy, new Vector3(1f, 0f, 1f)).transform;
		plane.roboHealthbar = healthBar;
		plane.speed = 20f;
		HoldsAndFires(enemy, 2);
		Hit(enemy, "PlaneBullet");
		Assert.Equal(0.65f, healthBar.fillAmount, 3);
		Hit(enemy, "PlayerBullet");
		Engine.Frame();
		Assert.Equal(RigidbodyConstraints.None, enemy.GetComponent<Rigidbody>().constraints);
		Assert.Equal(1000f, enemy.GetComponent<Rigidbody>().mass);
		Assert.True(wreck.activeSelf);
		HidesAfter(enemy, 5f);
	}

	[Fact]
	public void EnemyRobotWalksFarShootsAtTheBulletPointerNearAndDiesOfHits()
	{
		Make("Player");
		GameObject pointer = Make("BulletPointer");
		pointer.transform.localPosition = new Vector3(0f, 2f, 0f);
		GameObject enemy = Enemy<EnemyRobotScript>(new Vector3(0f, 0f, 60f));
		Animator animator = enemy.AddComponent<Animator>();
		var robot = enemy.GetComponent<EnemyRobotScript>();
		robot.players = new[] { GameObject.FindWithTag("Player") };
		robot.enemyBullet = bulletPrefab;
		robot.enemybulletSpawn = Child(enemy, Vector3.up).transform;
		robot.enemyHealthbar = healthBar;
		robot.gpc = Controller();
		Engine.Frame();
		Assert.True(Walks(enemy));
		Assert.Equal("walk", animator.state);
		enemy.transform.localPosition = new Vector3(0f, 0f, 30f);
		HoldsAndFires(enemy, 1);
		Near(new Vector3(0f, 0f, -1f), enemy.transform.forward);
		Assert.Equal("shoot", animator.state);
		Vector3 aim = pointer.transform.position - robot.enemybulletSpawn.position;
		Near(aim * (1f / aim.magnitude), Bullets()[0].transform.forward);

		Hit(enemy, "PlayerBullet");
		Strike(enemy, "PlayerHand");
		Assert.Equal(0.5f, healthBar.fillAmount, 3);
		Assert.Equal("big_hit_to_head", animator.state);
		Hit(enemy, "PlayerBullet");
		Hit(enemy, "PlayerBullet");
		Engine.Frame();
		Assert.Equal("death", animator.state);
		Assert.False(enemy.GetComponent<MapMarker>().isActive);
		Assert.Equal(1, EnemyRobotScript.EnemyDead);
		HidesAfter(enemy, 3f);
	}

	[Fact]
	public void CheckWinWaitsForTheLastEnemy()
	{
		GameObject first = Enemy<EnemyRobotScript>(default);
		GamePlayController controller = Controller();
		controller.Enemies = new[] { first, Make("Enemy") };
		first.SetActive(false);
		controller.CheckWin();
		Assert.False(panel.activeSelf);
		controller.Enemies[1].SetActive(false);
		controller.CheckWin();
		Assert.True(panel.activeSelf);
	}
}
