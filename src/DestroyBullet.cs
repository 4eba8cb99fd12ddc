using UnityEngine;

public class DestroyBullet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Lifetime cap of 3 seconds for bullets that never hit anything; any collision removes it
        // sooner.
        Destroy(gameObject,3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter(Collision col){
    	Destroy(gameObject);
    }
}
