// Stand-ins for the asset-store camera scripts SmoothFollow and VehicleCamera: each keeps its
// camera behind its target, at its height and distance, looking at it. Nothing is rendered.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float height = 5f;
	public float distance = 10f;

	void LateUpdate()
	{
		if (target == null) return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}

public class VehicleCamera : SmoothFollow
{
	public void SetTarget(Transform newTarget) => target = newTarget;
}
