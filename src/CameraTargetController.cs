using UnityEngine;

public class CameraTargetController : MonoBehaviour
{
    public MapCanvasController mcc;
    GameObject mc;
    public GameObject[] LevelsTargets;
    // Start is called before the first frame update
    void Start()
    {
        mc = GameObject.FindGameObjectWithTag("MainCamera");
        CamTarget();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void CamTarget(){
        // LevelNo is 1-based; a missing key returns 0 and indexes -1, which throws. The level
        // object's first child is the camera target.
        mc.GetComponent<VehicleCamera>().target  = LevelsTargets[PlayerPrefs.GetInt("LevelNo") - 1].transform.GetChild(0);
    }
}
