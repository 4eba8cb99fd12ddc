/*
 * Controls an enemy aircraft that follows a hoMove path, halts and fires from two spawn points
 * once per second while the helicopter is within 200 units, and resumes the path otherwise. A
 * PlayerBullet hit empties its health at once, while each PlaneBullet hit takes 0.35. On death it
 * frees its Rigidbody constraints, shows its first child and counts toward
 * EnemyRobotScript.EnemyDead. After 5 s it deactivates and calls CheckWin on the
 * GamePlayController found by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EnemyPlaneShootingScript : MonoBehaviour
{
    public GameObject gpc;
   public MapMarker mp;
    public GameObject Helicopter;
    bool isCar;
    bool isRobot;
    public float speed;
    public Image roboHealthbar;
    hoMove hm;
    bool isDead = false;
    float dist;
    public GameObject Robobullet;
    public Transform RobobulletSpawn;
	public Transform SecondRobobulletSpawn;
    public Transform target;
	float shootTime=1;	
    
	   // Start is called before the first frame update
    void Start()
    {
    mp =GetComponent<MapMarker>();
        hm= GetComponent<hoMove>();
        gpc=GameObject.FindGameObjectWithTag("GameController");
    }

    // Update is called once per frame
    void Update()
    {
         dist = Vector3.Distance(Helicopter.transform.position,transform.position);
        // While the helicopter is inactive, target keeps its last value.
        if(Helicopter.activeSelf == true){
            target = Helicopter.transform;
        }
		if(roboHealthbar.fillAmount <=0 && isDead == false){
     		isDead =true;
     		hm.Stop();
            hm.StopAllCoroutines();
            // Removing all constraints and setting mass to 1000 hands the wreck to physics;
            // hm.StopAllCoroutines also halts any coroutines running on the hoMove.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<Rigidbody>().mass = 1000;
            transform.GetChild(0).gameObject.SetActive(true);
     		speed = 0;
             EnemyRobotScript.EnemyDead ++;	
            mp.isActive = false;
            StartCoroutine(Wait());
		}
        if(dist <= 200){
          Debug.Log("distance is ===========================");
            Vector3 pos = new Vector3(transform.position.x,transform.position.y,target.position.z);
            transform.LookAt( pos);
            shootTime -= Time.deltaTime;
            hm.Pause();    
            transform.LookAt(target);        
            // shootTime drops by frame time, and ShootPlayer resets it to 1, so one pair of
            // bullets is fired per second while in range.
            if (shootTime <= 0){  
				
				ShootPlayer();
				
			}
        }else{        
            hm.Resume();  
        }
    }


    void ShootPlayer()
    {
		
		if(isDead == false){
			transform.LookAt(target);
			GameObject bullet = Instantiate(Robobullet,RobobulletSpawn.position,RobobulletSpawn.rotation) as GameObject;
			bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * speed;
			GameObject bullet2 =Instantiate(Robobullet,SecondRobobulletSpawn.position,SecondRobobulletSpawn.rotation) as GameObject;
			bullet2.GetComponent<Rigidbody>().velocity = bullet2.transform.forward * speed;
			 hm.Pause();
			shootTime = 1f;
			Debug.Log("IN SHOOT PALYER");
		}
		
    }
    void OnCollisionEnter(Collision col){
       if(col.gameObject.tag == "PlaneBullet"){
            roboHealthbar.fillAmount -= 0.35f;
       }
        if(col.gameObject.tag == "PlayerBullet"){
            roboHealthbar.fillAmount -= 1;
       }
       
   }
    IEnumerator Wait(){
        yield return new WaitForSeconds(5f);   
        gameObject.SetActive(false);
        gpc.GetComponent<GamePlayController>().CheckWin();
    }
}
