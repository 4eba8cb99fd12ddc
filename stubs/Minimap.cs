// Stand-ins for the asset-store minimap: MapCanvasController, which centres the map on
// playerTransform, and MapMarker, an object's marker on it. The map's drawing is not rebuilt.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
	public Transform playerTransform;
}

public class MapMarker : MonoBehaviour
{
	public bool isActive = true;
}
