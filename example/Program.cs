// The start: plays Unity's part for one level. It builds the level's objects as the scene holds
// them, runs frames, presses the scripts' buttons, delivers hits, and prints what came of it.
// Usage: dotnet run --project example -- [level]   (1 when none is given)
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

int level = args.Length > 0 ? int.Parse(args[0]) : 1;
PlayerPrefs.SetInt("LevelNo", level);

// Objects carry their name as their tag, as the scripts' finds and hit checks expect.
GameObject Make(string name, params Type[] components) => new GameObject(name, components) { tag = name };
GameObject Place(GameObject made, Vector3 at, GameObject parent = null)
{
	made.transform.SetParent(parent?.transform);
	made.transform.localPosition = at;
	return made;
}
GameObject Hidden(GameObject made)
{
	made.SetActive(false);
	return made;
}

// Cameras, UI and the game controller; each level object's first child is its camera target.
GameObject camera = Make("MainCamera", typeof(Camera), typeof(VehicleCamera), typeof(CameraTargetController));
var vehicleCamera = camera.GetComponent<VehicleCamera>();
camera.GetComponent<CameraTargetController>().LevelsTargets = new[] { 1, 2, 3 }.Select(n => Place(Make("Level" + n), new Vector3(0f, 0f, 10f * n))).ToArray();
foreach (GameObject levelObject in camera.GetComponent<CameraTargetController>().LevelsTargets) Place(Make(levelObject.name + " target"), Vector3.up, levelObject);
Place(Make("Billboard", typeof(CameraFacingBillBoard)), new Vector3(5f, 2f, 5f));
var minimap = Make("Minimap", typeof(MapCanvasController)).GetComponent<MapCanvasController>();
var ui = Make("GameControllerUI", typeof(GamePlayUIController)).GetComponent<GamePlayUIController>();
ui.PlayerControls = new[] { Make("Joystick"), Make("PunchButton"), Make("JumpButton") };
ui.CarControls = new[] { Hidden(Make("VehicleControls")) };
var game = Make("GameController", typeof(GamePlayController)).GetComponent<GamePlayController>();
game.LevelCompletePanel = Hidden(Make("LevelCompletePanel"));
Place(Make("BulletPointer"), new Vector3(0f, 1.5f, 0f));

// The player and the two vehicles, with their ride triggers and seats.
GameObject player = Make("Player", typeof(Animator), typeof(PlayerManager), typeof(DinoTransformation));
var manager = player.GetComponent<PlayerManager>();
var dino = player.GetComponent<DinoTransformation>();
dino.Player = player;
dino.joystick = ui.PlayerControls[0];
dino.jstick = dino.joystick.AddComponent<EasyJoystick>();
dino.PunchButton = ui.PlayerControls[1];
dino.JumpButton = ui.PlayerControls[2];
manager.MapController = minimap;
minimap.playerTransform = player.transform;
manager.BikerideButton = Hidden(Make("BikeRideButton"));
manager.CarRideButton = Hidden(Make("CarRideButton"));
manager.PlayerBike = Place(Make("Bike", typeof(Rigidbody), typeof(BikeControl), typeof(MapMarker)), new Vector3(8f, 0f, 0f));
manager.BikeSittingRef = Place(Make("BikeSeat"), Vector3.up, Place(Make("ParkedBike"), default, manager.PlayerBike));
manager.PlayerOnBike = Hidden(Place(Make("PlayerOnBike"), default, manager.PlayerBike));
Collider bikeTrigger = Place(Make("BikeRide", typeof(BoxCollider)), default, manager.PlayerBike).GetComponent<Collider>();
manager.PlayerJeep = Place(Make("Jeep", typeof(Rigidbody), typeof(BoxCollider), typeof(MapMarker)), new Vector3(-8f, 0f, 0f));
manager.CarSittingRef = Place(Make("JeepSeat"), Vector3.up, Place(Make("ParkedJeep"), default, manager.PlayerJeep));
manager.CarUnrideRef = Place(Make("JeepDoor"), new Vector3(-2f, 0f, 0f), manager.PlayerJeep);
manager.PlayerInJeep = Hidden(Place(Make("PlayerInJeep"), default, manager.PlayerJeep));
Collider carTrigger = Place(Make("CarRide", typeof(BoxCollider)), default, manager.PlayerJeep).GetComponent<Collider>();

// The enemies, their bullets and the helicopter that the plane hunts.
GameObject enemyBullet = Engine.Prefab(Make("EnemyBullet", typeof(Rigidbody), typeof(DestroyBullet)));
GameObject playerBullet = Engine.Prefab(Make("PlayerBullet", typeof(Rigidbody), typeof(DestroyBullet)));
GameObject Enemy(string name, Vector3 at, params Type[] components) => Place(Make(name, components.Concat(new[] { typeof(hoMove), typeof(MapMarker), typeof(Image) }).ToArray()), at);

GameObject robot = Enemy("Robot", new Vector3(0f, 0f, 30f), typeof(Animator), typeof(EnemyRobotScript));
var robotScript = robot.GetComponent<EnemyRobotScript>();
robotScript.gpc = game;
robotScript.players = new[] { player };
robotScript.speed = 15f;
robotScript.enemyHealthbar = robot.GetComponent<Image>();
robotScript.enemyBullet = enemyBullet;
robotScript.enemybulletSpawn = Place(Make("Muzzle"), new Vector3(0f, 1f, 1f), robot).transform;

GameObject car = Enemy("Car", new Vector3(20f, 0f, 25f), typeof(EnemyCarScript));
var carScript = car.GetComponent<EnemyCarScript>();
carScript.gpc = game;
carScript.players = new[] { player, player, player, manager.PlayerOnBike, manager.PlayerInJeep };
carScript.speed = 20f;
carScript.enemyHealthbar = car.GetComponent<Image>();
carScript.enemyBullet = enemyBullet;
carScript.enemybulletSpawn = Place(Make("LeftGun"), new Vector3(-1f, 1f, 2f), car).transform;
carScript.enemyBulletspawn2 = Place(Make("RightGun"), new Vector3(1f, 1f, 2f), car).transform;

GameObject plane = Enemy("Plane", new Vector3(0f, 50f, 100f), typeof(Rigidbody), typeof(EnemyPlaneShootingScript));
plane.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
Hidden(Place(Make("Wreck"), default, plane));
var planeScript = plane.GetComponent<EnemyPlaneShootingScript>();
planeScript.Helicopter = Place(Make("Helicopter"), new Vector3(0f, 40f, 0f));
planeScript.speed = 40f;
planeScript.roboHealthbar = plane.GetComponent<Image>();
planeScript.Robobullet = enemyBullet;
planeScript.RobobulletSpawn = Place(Make("LeftWing"), new Vector3(-3f, 0f, 2f), plane).transform;
planeScript.SecondRobobulletSpawn = Place(Make("RightWing"), new Vector3(3f, 0f, 2f), plane).transform;
game.Enemies = new[] { robot, car, plane };

string Shown(GameObject[] objects) => string.Join(", ", objects.Where(shown => shown.activeSelf).Select(shown => shown.name));
void Report(string step)
{
	Console.WriteLine($"{step}: player {player.GetComponent<Animator>().state ?? "idle"} at {player.transform.position}, camera on {vehicleCamera.target.name} at {vehicleCamera.height}/{vehicleCamera.distance}, controls: {Shown(ui.PlayerControls.Concat(ui.CarControls).Append(manager.BikerideButton).Append(manager.CarRideButton).ToArray())}; enemy bullets in flight: {GameObject.FindGameObjectsWithTag("EnemyBullet").Length}");
}

Engine.Frame();
Report($"Level {level} starts");
dino.OnJumpDown();
Report("Jump pressed");
Engine.Run(3f);
dino.OnPunchDown();
Report("Punch pressed");
Engine.Run(1.5f);
player.SendMessage("OnTriggerEnter", bikeTrigger);
Report("Walked into the bike's trigger");
manager.RideBike();
Engine.Run(1.5f);
Report("Rode the bike");
manager.UnRideBike();
Engine.Run(1.5f);
player.SendMessage("OnTriggerExit", bikeTrigger);
player.SendMessage("OnTriggerEnter", carTrigger);
Report("Left the bike and walked into the jeep's trigger");
manager.RideCar();
Engine.Run(2f);
Report("Rode the jeep");
manager.UnRideCar();
Engine.Run(2f);
player.SendMessage("OnTriggerExit", carTrigger);
Report("Left the jeep");

// Player bullets hit each enemy until it is down; a hit reaches both the enemy and the bullet.
void Enemies(string step)
{
	foreach (GameObject enemy in game.Enemies)
		Console.WriteLine($"{step}: {enemy.name} health {enemy.GetComponent<Image>().fillAmount:F2}, {(enemy.GetComponent<MapMarker>().isActive ? "fighting" : "down")}{(enemy.activeSelf ? "" : ", hidden")}, animation {enemy.GetComponent<Animator>()?.state ?? "none"}");
}
Enemies("Before the hits");
foreach (GameObject enemy in game.Enemies)
{
	while (enemy.GetComponent<Image>().fillAmount > 0f)
	{
		var bullet = (GameObject)UnityEngine.Object.Instantiate(playerBullet, player.transform.position, Quaternion.identity);
		enemy.SendMessage("OnCollisionEnter", new Collision(bullet));
		bullet.SendMessage("OnCollisionEnter", new Collision(enemy));
		Engine.Frame();
	}
}
Enemies("After the hits");
Engine.Run(6f);
Enemies("6 s later");
Console.WriteLine($"Level complete: {game.LevelCompletePanel.activeSelf}");
