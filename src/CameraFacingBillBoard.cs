using UnityEngine;
using UnityEngine.SceneManagement;
    
public class CameraFacingBillBoard : MonoBehaviour
{

	public Camera main_Camera;
    // Start is called before the first frame update
    void Start()
    {
        main_Camera = GameObject.FindWithTag("MainCamera").transform.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
   		// Looks along the camera's forward and up axes rather than at its position, so every
   		// billboard stays parallel to the view plane.
   		transform.LookAt( transform.position + main_Camera.transform.rotation * Vector3.forward,main_Camera.transform.rotation * Vector3.up);
    }
}
