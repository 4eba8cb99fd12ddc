/*
 * Runs an enemy vehicle that travels its hoMove path, then stops and fires two bullets per second
 * at the player when within 40 units. It loses health from player bullets and melee triggers, and
 * health is kept as the fill amount of a UI image. When health reaches zero the car stops, hides
 * its map marker and adds to the shared EnemyRobotScript.EnemyDead count. After 3 s it deactivates
 * and asks the GamePlayController to check for a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyCarScript : MonoBehaviour
{
    public GamePlayController gpc;
   public MapMarker mp;
    public GameObject[] players;
    public GameObject Player;
    public float speed;
    public Image enemyHealthbar;
    hoMove hm;
    bool isDead = false;
    float dist;
    public GameObject enemyBullet;
    public Transform enemybulletSpawn;
    public Transform enemyBulletspawn2;
    public Transform target;
	/// <summary>
	/// Seconds left until the next volley; it counts down only while the player is in range and is
	/// reset to 1 after each shot.
	/// </summary>
	float shootTime=1;	
    

    // Start is called before the first frame update
    void Start()
    {
    mp = GetComponent<MapMarker>();
        hm= GetComponent<hoMove>();
        
        Player = GameObject.FindGameObjectWithTag("Player");
        transform.LookAt(Player.transform);

    }

    // Update is called once per frame
	void Update()
	{
        Debug.Log("RoboDead ==== " + EnemyRobotScript.EnemyDead);
        dist = Vector3.Distance(Player.transform.position,transform.position);
        Debug.Log("Distance is......................" + dist);	
       target = Player.transform;
		// isDead makes this block run once, so the death count goes up a single time even though
		// the fill amount stays at zero.
		if(enemyHealthbar.fillAmount <=0 && isDead == false){
     		isDead =true;
     		hm.Stop();
     		speed = 0;
            mp.isActive = false;
            EnemyRobotScript.EnemyDead ++;	
     		StartCoroutine(Wait());
		}
        if(dist <= 40){
            shootTime -= Time.deltaTime;
            hm.Pause();    
            transform.LookAt(target);
            enemybulletSpawn.LookAt(target);
            if (shootTime <= 0){  
				
                 CheckPlayer();
				ShootPlayer();
				
			}
        }
        // Resuming is skipped once the car is dead, so its stopped path stays stopped.
        if(dist > 40 && isDead == false){
            hm.Resume();
        }
	}

    /// <summary>
    /// Keeps the last active entry of the five players, so if several are active the highest index
    /// wins.
    /// </summary>
    void CheckPlayer(){
        if(players[0].activeSelf == true){
            Player = players[0];
        }
        
        if(players[1].activeSelf == true){
            Player = players[1];
        }
        if(players[2].activeSelf == true){
            Player = players[2];
        }
        if(players[3].activeSelf == true){
            Player = players[3];
        }
        if(players[4].activeSelf == true){
            Player = players[4];
        }

    }
    void ShootPlayer()
    {
		
		if(isDead == false){
			transform.LookAt(target);
			enemybulletSpawn.LookAt(target);
			GameObject bullet = Instantiate(enemyBullet,enemybulletSpawn.position,enemybulletSpawn.rotation) as GameObject;
			bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * speed;
            GameObject bullet2 = Instantiate(enemyBullet,enemyBulletspawn2.position,enemyBulletspawn2.rotation) as GameObject;
			bullet2.GetComponent<Rigidbody>().velocity = bullet.transform.forward * speed;            
			 hm.Pause();
			shootTime = 1f;
			Debug.Log("IN SHOOT PALYER");
		}
		
    }
    void OnCollisionEnter(Collision col){
       if(col.gameObject.tag == "PlayerBullet"){
            // Unity clamps fillAmount to 0..1, so three bullet hits empty a full bar: 1, 0.65,
            // 0.30, then 0.
            enemyHealthbar.fillAmount -= 0.35f;
       }
   }
     void OnTriggerEnter(Collider col){
       if(col.tag =="PlayerHand"){   
            enemyHealthbar.fillAmount -= 0.2f;
       }
        if(col.tag =="DogMouth"){   
            enemyHealthbar.fillAmount -= 0.2f;
       }
        if(col.tag =="PlayerKick"){   
            enemyHealthbar.fillAmount -= 0.2f;
       }

   }
    IEnumerator Wait(){
        yield return new WaitForSeconds(3f);                
        gameObject.SetActive(false);
        gpc.CheckWin();
    }
}
