using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
	[Fact]
	public void DestroyBulletRemovesTheBulletAfterThreeSecondsOrOnAHit()
	{
		GameObject prefab = Engine.Prefab(Make("EnemyBullet", typeof(Rigidbody), typeof(DestroyBullet)));
		var flying = (GameObject)Object.Instantiate(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity);
		var hitting = (GameObject)Object.Instantiate(prefab, Vector3.up, Quaternion.identity);
		Engine.Frame();
		hitting.SendMessage("OnCollisionEnter", new Collision(Make("Wall")));
		Assert.True(hitting == null);
		Engine.Run(2.9f);
		Assert.True(flying != null);
		Engine.Run(0.2f);
		Assert.True(flying == null);
		Assert.True(prefab != null);
	}
}
