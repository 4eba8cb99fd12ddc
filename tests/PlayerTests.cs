/*
 * Tests the player and dino scripts in a built scene. The constructor wires a PlayerManager to a
 * bike, a jeep, a map, a camera and the two control sets. Each test then calls manager or dino
 * methods and advances time with Engine.Frame or Engine.Run. It asserts animator states,
 * positions, active flags, rigidbody settings and camera framing. Timed waits come in pairs that
 * straddle each delay, so one check lands just before a change and one just after.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	/// <summary>
	/// bikeModel and jeepModel are each vehicle's first child and hold the sitting references;
	/// onBike and inJeep are the riding poses.
	/// </summary>
	readonly GameObject player, bike, jeep, bikeModel, jeepModel, onBike, inJeep, footControl, carControl;
	readonly PlayerManager manager;
	readonly VehicleCamera camera;
	readonly MapCanvasController map;

	public PlayerTests()
	{
		// The flag is static, so each new test instance sets it back before building its scene.
		GamePlayUIController.isCarSelected = false;
		camera = Make("MainCamera", typeof(VehicleCamera)).GetComponent<VehicleCamera>();
		var ui = Make("GameControllerUI", typeof(GamePlayUIController)).GetComponent<GamePlayUIController>();
		// The assignments inside the initializers keep the only joystick and steering objects for
		// Shows and the dino test.
		ui.PlayerControls = new[] { footControl = Make("Joystick") };
		ui.CarControls = new[] { carControl = Make("Steering") };
		map = Make("Map", typeof(MapCanvasController)).GetComponent<MapCanvasController>();
		// The vehicles sit 10 units on either side of the origin, so position checks show which
		// one the player was moved to.
		bike = Make("Bike", typeof(Rigidbody), typeof(BikeControl), typeof(MapMarker));
		bike.transform.localPosition = new Vector3(10f, 0f, 0f);
		jeep = Make("Jeep", typeof(Rigidbody), typeof(BoxCollider), typeof(MapMarker));
		jeep.transform.localPosition = new Vector3(-10f, 0f, 0f);
		player = Make("Player", typeof(Animator), typeof(PlayerManager));
		manager = player.GetComponent<PlayerManager>();
		manager.PlayerBike = bike;
		manager.PlayerJeep = jeep;
		manager.MapController = map;
		// The sitting point is one unit up inside the model, so seating on the bike at (10,0,0)
		// puts the player at (10,1,0).
		manager.BikeSittingRef = Child(bikeModel = Child(bike), Vector3.up);
		manager.CarSittingRef = Child(jeepModel = Child(jeep), Vector3.up);
		// The unride point is two units along x from the jeep, so leaving it puts the player at
		// -10 + 2 = -8.
		manager.CarUnrideRef = Child(jeep, new Vector3(2f, 0f, 0f));
		manager.PlayerOnBike = onBike = Child(bike);
		manager.PlayerInJeep = inJeep = Child(jeep);
		manager.BikerideButton = Make("Button");
		manager.CarRideButton = Make("Button");
		// The riding poses and the ride buttons start hidden, so the tests can see them become
		// visible.
		foreach (GameObject hidden in new[] { onBike, inJeep, manager.BikerideButton, manager.CarRideButton }) hidden.SetActive(false);
	}

	/// <summary>
	/// Shows(false, false) is the in-between state that holds while a ride or unride animation
	/// plays.
	/// </summary>
	void Shows(bool foot, bool vehicle)
	{
		Assert.Equal(foot, footControl.activeSelf);
		Assert.Equal(vehicle, carControl.activeSelf);
	}

	/// <summary>
	/// Assert.Same checks reference identity, so only the vehicle's or player's own transform
	/// passes.
	/// </summary>
	void Framing(Transform target, float height, float distance)
	{
		Assert.Same(target, camera.target);
		Assert.Equal(height, camera.height);
		Assert.Equal(distance, camera.distance);
	}

	[Fact]
	public void DinoJumpsAndPunchesWithTheirButtonsHiddenForAWhile()
	{
		var dino = Make("Controls", typeof(DinoTransformation)).GetComponent<DinoTransformation>();
		dino.Player = player;
		dino.PunchButton = Make("Punch");
		dino.JumpButton = Make("Jump");
		dino.joystick = footControl;
		// Facing +x from the origin makes the jump attack carry the player 3.5 units along x.
		player.transform.LookAt(new Vector3(1f, 0f, 0f));
		Engine.Frame();
		dino.OnJumpDown();
		Assert.Equal("jumpAttack", player.GetComponent<Animator>().state);
		Near(new Vector3(3.5f, 0f, 0f), player.transform.position);
		Assert.False(dino.JumpButton.activeSelf || footControl.activeSelf);
		// A second jump and a punch during the jump attack change neither the state nor the
		// position.
		dino.OnJumpDown();
		dino.OnPunchDown();
		Assert.Equal("jumpAttack", player.GetComponent<Animator>().state);
		Near(new Vector3(3.5f, 0f, 0f), player.transform.position);
		Assert.True(dino.PunchButton.activeSelf);
		// The joystick comes back between 1.1 and 1.3 seconds after the jump. The jump button
		// stays hidden at 1.3 and is shown again by 2.8 seconds.
		Engine.Run(1.1f);
		Assert.False(footControl.activeSelf);
		Engine.Run(0.2f);
		Assert.True(footControl.activeSelf);
		Assert.False(dino.JumpButton.activeSelf);
		Engine.Run(1.5f);
		Assert.True(dino.JumpButton.activeSelf);
		dino.OnJumpDown();
		dino.OnUP();
		// Once the jump button is back, this sequence ends in the punch state, and the punch
		// button is hidden until 1.1 seconds later.
		dino.OnPunchDown();
		Assert.Equal("punch", player.GetComponent<Animator>().state);
		Assert.False(dino.PunchButton.activeSelf);
		Engine.Run(1.1f);
		Assert.True(dino.PunchButton.activeSelf);
	}

	[Theory]
	[InlineData(1, RigidbodyConstraints.None, true, RigidbodyConstraints.None, false)]
	[InlineData(2, RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation, false, RigidbodyConstraints.None, false)]
	[InlineData(3, RigidbodyConstraints.None, true, RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, true)]
	public void StartPinsTheLevelsVehicle(int level, RigidbodyConstraints bikeFrozen, bool bikeControl, RigidbodyConstraints jeepFrozen, bool jeepKinematic)
	{
		// The level is read on the first frame. Level 1 leaves both vehicles free. Level 2 pins
		// the bike's horizontal motion and disables BikeControl. Level 3 freezes the jeep fully
		// and makes it kinematic.
		PlayerPrefs.SetInt("LevelNo", level);
		Engine.Frame();
		Assert.Equal(bikeFrozen, bike.GetComponent<Rigidbody>().constraints);
		Assert.Equal(bikeControl, bike.GetComponent<BikeControl>().enabled);
		Assert.Equal(jeepFrozen, jeep.GetComponent<Rigidbody>().constraints);
		Assert.Equal(jeepKinematic, jeep.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void RideTriggersShowTheirButtonWhileThePlayerIsInside()
	{
		Collider bikeTrigger = Make("BikeRide", typeof(BoxCollider)).GetComponent<Collider>();
		Collider carTrigger = Make("CarRide", typeof(BoxCollider)).GetComponent<Collider>();
		// The two colliders differ only in their name and tag, which the player's trigger handlers
		// use to choose the button.
		player.SendMessage("OnTriggerEnter", bikeTrigger);
		Assert.True(manager.BikerideButton.activeSelf);
		Assert.False(manager.CarRideButton.activeSelf);
		player.SendMessage("OnTriggerExit", bikeTrigger);
		player.SendMessage("OnTriggerEnter", carTrigger);
		Assert.False(manager.BikerideButton.activeSelf);
		Assert.True(manager.CarRideButton.activeSelf);
		player.SendMessage("OnTriggerExit", carTrigger);
		Assert.False(manager.CarRideButton.activeSelf);
	}

	[Fact]
	public void RideBikeSeatsThePlayerAndUnRideBikeBringsHimBack()
	{
		Engine.Frame();
		manager.RideBike();
		Assert.Equal("BikeRide", player.GetComponent<Animator>().state);
		Near(new Vector3(10f, 1f, 0f), player.transform.position);
		Shows(false, false);
		Assert.False(bikeModel.activeSelf || bike.GetComponent<MapMarker>().isActive);
		Assert.Same(bike.transform, map.playerTransform);
		// The riding pose appears between 1.1 and 1.3 seconds after RideBike; only then is the
		// player hidden under the bike and the steering shown.
		Engine.Run(1.1f);
		Assert.False(onBike.activeSelf);
		Engine.Run(0.2f);
		Assert.True(onBike.activeSelf);
		Assert.Same(bike.transform, player.transform.parent);
		Assert.False(player.activeSelf);
		Shows(false, true);
		Assert.True(bike.GetComponent<BikeControl>().enabled);
		Framing(bike.transform, 2.88f, 6.44f);

		// Unriding shows the player, model and marker at once. The player is unparented, the
		// joystick returns and the bike is frozen by 1.3 seconds.
		manager.UnRideBike();
		Assert.Equal("BikeUnRide", player.GetComponent<Animator>().state);
		Assert.True(player.activeSelf && bikeModel.activeSelf && bike.GetComponent<MapMarker>().isActive);
		Assert.False(onBike.activeSelf);
		Assert.Same(player.transform, map.playerTransform);
		Shows(false, false);
		Engine.Run(1.3f);
		Assert.Null(player.transform.parent);
		Shows(true, false);
		Assert.False(bike.GetComponent<BikeControl>().enabled);
		Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, bike.GetComponent<Rigidbody>().constraints);
		Framing(player.transform, 3.15f, 5.6f);
	}

	[Fact]
	public void RideCarSeatsThePlayerAndUnRideCarBringsHimBack()
	{
		Engine.Frame();
		// The jeep is made kinematic first, so the test can see that riding clears the flag.
		jeep.GetComponent<Rigidbody>().isKinematic = true;
		manager.RideCar();
		Assert.Equal("JeepRide", player.GetComponent<Animator>().state);
		Near(new Vector3(-10f, 1f, 0f), player.transform.position);
		Shows(false, false);
		Assert.False(jeep.GetComponent<BoxCollider>().enabled || jeepModel.activeSelf || jeep.GetComponent<MapMarker>().isActive);
		Assert.Same(jeep.transform, map.playerTransform);
		// The jeep's pose appears later than the bike's, between 1.4 and 1.6 seconds.
		Engine.Run(1.4f);
		Assert.False(inJeep.activeSelf);
		Engine.Run(0.2f);
		Assert.True(inJeep.activeSelf && jeep.GetComponent<BoxCollider>().enabled);
		Assert.False(player.activeSelf || jeep.GetComponent<Rigidbody>().isKinematic);
		Assert.Same(jeep.transform, player.transform.parent);
		Shows(false, true);
		Framing(jeep.transform, 2.28f, 8.52f);

		manager.UnRideCar();
		Assert.Equal("JeepUnRide", player.GetComponent<Animator>().state);
		// Unriding places the player at the unride point at once. The jeep stays kinematic, and
		// its collider stays off until the 1.6 second wait ends.
		Near(new Vector3(-8f, 0f, 0f), player.transform.position);
		Assert.True(player.activeSelf && jeepModel.activeSelf && jeep.GetComponent<MapMarker>().isActive && jeep.GetComponent<Rigidbody>().isKinematic);
		Assert.False(inJeep.activeSelf || jeep.GetComponent<BoxCollider>().enabled);
		Assert.Same(player.transform, map.playerTransform);
		Shows(false, false);
		Engine.Run(1.6f);
		Assert.Null(player.transform.parent);
		Assert.True(jeep.GetComponent<BoxCollider>().enabled);
		Shows(true, false);
		Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, jeep.GetComponent<Rigidbody>().constraints);
		Framing(player.transform, 3.15f, 5.6f);
	}
}
