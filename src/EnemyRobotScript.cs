/*
 * Controls a humanoid enemy robot that walks a hoMove path, stops and shoots at the player within
 * 40 units, and plays hit, death, walk and shoot animations on its Animator. Health is the fill
 * amount of a UI image and is cut by player bullets and melee triggers. The static EnemyDead
 * counter is shared with the car and plane scripts, and each robot resets it to zero in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class EnemyRobotScript : MonoBehaviour
{
    public GamePlayController gpc;
   public MapMarker mp;
   /// <summary>
   /// Count of dead enemies, incremented once per death by this script, the car script and the
   /// plane script.
   /// </summary>
   public static int EnemyDead;
    public GameObject[] players;
    public GameObject Player;
    public float speed;
    public Image enemyHealthbar;
    hoMove hm;
    Animator anim;
    bool isDead = false;
    float dist;
    public GameObject enemyBullet;
    public Transform enemybulletSpawn;
    public Transform target;
    public Transform bulletPointer;
    bool InField;
	float shootTime=1;	
    

    // Start is called before the first frame update
    void Start()
    {
        mp = GetComponent<MapMarker>();
        hm= GetComponent<hoMove>();
         anim = GetComponent<Animator>();
        Player = GameObject.FindGameObjectWithTag("Player");
        transform.LookAt(Player.transform);
        EnemyDead = 0;
        InField = false;
        // Bullets are aimed at this tagged object rather than at target, and Update looks it up
        // again every frame.
        bulletPointer = GameObject.FindGameObjectWithTag("BulletPointer").transform;
    }

    /// <summary>
    /// Checks only the first entry of players.
    /// </summary>
    void CheckPlayer(){
        if(players[0].activeSelf == true){
            Player = players[0];
        }
        
     
    }
	void Update()
	{
        bulletPointer = GameObject.FindGameObjectWithTag("BulletPointer").transform;
        Debug.Log("RoboDead ==== " + EnemyDead);
        dist = Vector3.Distance(Player.transform.position,transform.position);
        Debug.Log("Distance is......................" + dist);	
       target = Player.transform;
       CheckPlayer();
		if(enemyHealthbar.fillAmount <=0 && isDead == false){
     		isDead =true;
     		hm.Stop();
     		anim.Play("death");
     		speed = 0;
            mp.isActive = false;
            EnemyDead ++;
     		StartCoroutine(Wait());
		}
        if(dist <= 40){
            shootTime -= Time.deltaTime;
            hm.Pause();    
                    transform.LookAt(target);
            if (shootTime <= 0){  
				
               
                 CheckPlayer();
                ShootPlayer();
				
				
			}
        }
        if(dist > 40 && isDead == false){
            hm.Resume();
             anim.Play("walk"); 
        }
	}

    void Punch()
    {				
        transform.LookAt(target);
        anim.Play("punch");        
    }
    void Kick(){
                transform.LookAt(target);

        anim.Play("kick");        
    }
    void MoveTowardsPlayer(){
       
        anim.Play("run");  
        transform.LookAt(target) ;
        // Moves at most 0.2 units per call, scaled by Time.timeScale, so the robot does not move
        // while timeScale is 0.
        transform.position = Vector3.MoveTowards(transform.position, target.position, 0.2f*Time.timeScale);
    }
    void ShootPlayer()
    {
		
		if(isDead == false){
			transform.LookAt(target);
			enemybulletSpawn.LookAt(bulletPointer);
			anim.Play("shoot");
			GameObject bullet = Instantiate(enemyBullet,enemybulletSpawn.position,enemybulletSpawn.rotation) as GameObject;
			bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * speed;
			 hm.Pause();
			shootTime = 1f;
			Debug.Log("IN SHOOT PALYER");
		}
		
    }
    void OnCollisionEnter(Collision col){
       if(col.gameObject.tag == "PlayerBullet"){
            // With fillAmount clamped to 0..1, four bullets empty the bar: 1, 0.7, 0.4, 0.1, then
            // 0.
            enemyHealthbar.fillAmount -= 0.3f;
       }
   }

   /// <summary>
   /// Each melee tag takes 0.2 and plays the head-hit animation, so about five punches, bites or
   /// kicks empty a full bar.
   /// </summary>
   void OnTriggerEnter(Collider col){
       if(col.tag =="PlayerHand"){   
            enemyHealthbar.fillAmount -= 0.2f;anim.Play("big_hit_to_head");
       }
        if(col.tag =="DogMouth"){   
            enemyHealthbar.fillAmount -= 0.2f;anim.Play("big_hit_to_head");
       }
        if(col.tag =="PlayerKick"){   
            enemyHealthbar.fillAmount -= 0.2f;anim.Play("big_hit_to_head");
       }

   }
    IEnumerator idle(){
        yield return new WaitForSeconds(1f);   
anim.Play("idle");
    }
    /// <summary>
    /// Waiting 3 s before deactivating gives the death animation time to play before CheckWin runs.
    /// </summary>
    IEnumerator Wait(){
        yield return new WaitForSeconds(3f);   
        gameObject.SetActive(false);
        gpc.CheckWin();
    }
}
