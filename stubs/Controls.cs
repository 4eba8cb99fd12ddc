// Stand-ins for two asset-store input scripts: BikeControl, which drives the bike from the
// player's input while enabled, and EasyJoystick, the on-screen joystick. No input is simulated.
using UnityEngine;

public class BikeControl : MonoBehaviour { }

public class EasyJoystick : MonoBehaviour { }
