using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    public GameObject[] targets;
    public GameObject mc;
    int i;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("RandomTargets",3,3);        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RandomTargets(){
        // Integer Range excludes the max, so only targets[0] and targets[1] are ever picked, even
        // if the array holds more.
        i = Random.Range(0,2);
        mc.GetComponent<SmoothFollow>().target = targets[i].transform;
    }
}
