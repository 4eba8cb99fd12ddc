/*
 * Switches the player between walking and riding a bike or a jeep. Entering or leaving a trigger
 * tagged BikeRide or CarRide shows or hides the matching ride button. Each public ride or unride
 * method plays an animation, hides the UI controls, moves the player to a reference point, sets
 * the static GamePlayUIController.isCarSelected flag and points the map at the new body. It then
 * starts a coroutine that finishes the swap after a fixed delay: it changes parenting and
 * visibility, locks or frees the vehicle's physics, restores the controls and retargets the
 * camera. Unriding assumes a matching earlier ride, because the player was parented under and
 * hidden inside that vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public GameObject BikerideButton;
	public GameObject PlayerOnBike;
	public GameObject PlayerBike;
	public GameObject Mc;
	public GameObject BikeSittingRef;
	public GameObject CarRideButton;
	public GameObject CarSittingRef;
	public GameObject CarUnrideRef;
	public GameObject PlayerJeep;
	public GameObject PlayerInJeep;
	public MapCanvasController MapController;

	/// <summary>
	/// Read once in Start. PlayerPrefs.GetInt returns 0 when the key is missing, and then neither
	/// vehicle is locked.
	/// </summary>
	int lvlNo;

	void Start(){
		lvlNo = PlayerPrefs.GetInt ("LevelNo");
		// Replaces any inspector value. Every camera change below goes through this object's
		// VehicleCamera.
		Mc = GameObject.FindGameObjectWithTag ("MainCamera");

		// On level 2 the bike is held in place with its BikeControl off until BikeRideWait frees
		// it.
		if (lvlNo == 2) {
			PlayerBike.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			PlayerBike.GetComponent<BikeControl> ().enabled = false;
		}
		// On level 3 the jeep stays frozen and kinematic until CarRideWait releases it.
		if (lvlNo == 3) {
			PlayerJeep.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			PlayerJeep.GetComponent<Rigidbody> ().isKinematic = true;
		}
	}

	void Update () {
	}

	/// <summary>
	/// Touching a vehicle trigger only reveals its button. Mounting waits for the ride method.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "BikeRide") {
			BikerideButton.SetActive (true);
			Debug.Log ("sitting on bike.......................................>>>!!!!!!!!!");
		}

		if (col.gameObject.tag == "CarRide") {
			CarRideButton.SetActive (true);
			Debug.Log ("sitting on car.......................................>>>!!!!!!!!!");
		}
	}

	/// <summary>
	/// Hiding the button on exit means it can only be used while the player is inside the trigger.
	/// </summary>
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "BikeRide") {
			BikerideButton.SetActive (false);
		}

		if (col.gameObject.tag == "CarRide") {
			CarRideButton.SetActive (false);
			Debug.Log ("Off car.......................................>>>!!!!!!!!!");
		}
	}

	public void RideBike(){
		this.gameObject.GetComponent<Animator> ().Play ("BikeRide");
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().HideControls ();
		GamePlayUIController.isCarSelected = true;

		this.gameObject.transform.position = BikeSittingRef.transform.position;
		this.gameObject.transform.rotation = BikeSittingRef.transform.rotation;
		// The seat reference's parent stays inactive while riding. UnRideBike reactivates it.
		BikeSittingRef.transform.parent.gameObject.SetActive (false);
		PlayerBike.GetComponent<MapMarker> ().isActive = false;
		MapController.playerTransform = PlayerBike.transform;

		// The mount animation plays during the 1.2 s wait, and the controls stay hidden until
		// then.
		StartCoroutine (BikeRideWait ());
	}

	public void UnRideBike(){
		PlayerOnBike.SetActive (false);
		// The player is reactivated before Play so its Animator can run the dismount clip.
		this.gameObject.SetActive (true);
		this.gameObject.transform.position = BikeSittingRef.transform.position;
		this.gameObject.transform.rotation = BikeSittingRef.transform.rotation;
		BikeSittingRef.transform.parent.gameObject.SetActive (true);
		this.gameObject.GetComponent<Animator> ().Play ("BikeUnRide");
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().HideControls ();
		GamePlayUIController.isCarSelected = false;
		PlayerBike.GetComponent<MapMarker> ().isActive = true;
		MapController.playerTransform = this.gameObject.transform;

		StartCoroutine (BikeUnRideWait ());
	}

	IEnumerator BikeUnRideWait(){
		yield return new WaitForSeconds(1.2f);
		// Undoes the parenting set in BikeRideWait once the dismount wait ends.
		this.gameObject.transform.SetParent (null);
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().ShowControls ();
		// Freezes the bike and disables BikeControl again, so it stays parked where it was left.
		PlayerBike.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		PlayerBike.GetComponent<BikeControl> ().enabled = false;
		// Walking camera: height 3.15 and distance 5.6, the same values CarUnrideWait uses.
		Mc.GetComponent<VehicleCamera> ().SetTarget (this.gameObject.transform);
		Mc.GetComponent<VehicleCamera> ().height = 3.15f;
		Mc.GetComponent<VehicleCamera> ().distance = 5.6f;
	}

	IEnumerator BikeRideWait(){
		yield return new WaitForSeconds(1.2f);
		PlayerOnBike.SetActive (true);
		// Parenting before hiding keeps the inactive player travelling with the bike.
		this.gameObject.transform.SetParent (PlayerBike.transform);
		this.gameObject.SetActive (false);
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().ShowControls ();
		PlayerBike.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		// This assignment replaces the previous one, so the bike ends with only Z rotation frozen.
		PlayerBike.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationZ;
		PlayerBike.GetComponent<BikeControl> ().enabled = true;
		Mc.GetComponent<VehicleCamera> ().SetTarget (PlayerBike.transform);
		Mc.GetComponent<VehicleCamera> ().height = 2.88f;
		Mc.GetComponent<VehicleCamera> ().distance = 6.44f;
	}

	public void RideCar(){
		this.gameObject.GetComponent<Animator> ().Play ("JeepRide");
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().HideControls ();
		GamePlayUIController.isCarSelected = true;

		this.gameObject.transform.position = CarSittingRef.transform.position;
		this.gameObject.transform.rotation = CarSittingRef.transform.rotation;
		// The jeep's collider is off during the 1.5 s mount and is turned back on in CarRideWait.
		PlayerJeep.GetComponent<BoxCollider> ().enabled = false;
		CarSittingRef.transform.parent.gameObject.SetActive (false);
		PlayerJeep.GetComponent<MapMarker> ().isActive = false;
		MapController.playerTransform = PlayerJeep.transform;

		StartCoroutine (CarRideWait ());
	}

	IEnumerator CarRideWait(){
		yield return new WaitForSeconds(1.5f);
		PlayerInJeep.SetActive (true);
		this.gameObject.transform.SetParent (PlayerJeep.transform);
		this.gameObject.SetActive (false);
		PlayerJeep.GetComponent<BoxCollider> ().enabled = true;
		// Turning off kinematic lets physics drive the jeep. With constraints cleared below,
		// nothing on it is frozen.
		PlayerJeep.GetComponent<Rigidbody> ().isKinematic = false;
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().ShowControls ();
		PlayerJeep.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		Mc.GetComponent<VehicleCamera> ().SetTarget (PlayerJeep.transform);
		Mc.GetComponent<VehicleCamera> ().height = 2.28f;
		Mc.GetComponent<VehicleCamera> ().distance = 8.52f;
	}

	public void UnRideCar(){
		PlayerInJeep.SetActive (false);
		this.gameObject.SetActive (true);
		// The player is placed at CarUnrideRef but takes its rotation from the seat reference.
		this.gameObject.transform.position = CarUnrideRef.transform.position;
		this.gameObject.transform.rotation = CarSittingRef.transform.rotation;
		CarSittingRef.transform.parent.gameObject.SetActive (true);
		this.gameObject.GetComponent<Animator> ().Play ("JeepUnRide");
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().HideControls ();
		PlayerJeep.GetComponent<BoxCollider> ().enabled = false;
		// The jeep goes back to kinematic with its collider off while the dismount animation
		// plays.
		PlayerJeep.GetComponent<Rigidbody> ().isKinematic = true;
		GamePlayUIController.isCarSelected = false;
		PlayerJeep.GetComponent<MapMarker> ().isActive = true;
		MapController.playerTransform = this.gameObject.transform;

		StartCoroutine (CarUnrideWait ());
	}

	IEnumerator CarUnrideWait(){
		yield return new WaitForSeconds(1.5f);
		this.gameObject.transform.SetParent (null);
		GameObject.FindGameObjectWithTag ("GameControllerUI").GetComponent<GamePlayUIController> ().ShowControls ();
		// Applies the same parked lock as Start on level 3, and the collider returns so the jeep
		// blocks the player again.
		PlayerJeep.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		PlayerJeep.GetComponent<BoxCollider> ().enabled = true;
		Mc.GetComponent<VehicleCamera> ().SetTarget (this.gameObject.transform);
		Mc.GetComponent<VehicleCamera> ().height = 3.15f;
		Mc.GetComponent<VehicleCamera> ().distance = 5.6f;
	}

}
