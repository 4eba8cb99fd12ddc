// Stand-in for hoMove, the asset-store waypoint mover on each enemy: walks its object from
// waypoint to waypoint, round and round, at its speed. Pause holds the walk, Resume goes on with
// a paused walk, Stop ends it for good.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public Transform[] waypoints;
	public float speed = 5f;
	int next;
	bool paused, stopped;

	public void Stop() => stopped = true;
	public void Pause() => paused = true;
	public void Resume() => paused = false;

	void Update()
	{
		if (stopped || paused || waypoints == null || waypoints.Length == 0) return;
		transform.position = Vector3.MoveTowards(transform.position, waypoints[next].position, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, waypoints[next].position) < 0.01f) next = (next + 1) % waypoints.Length;
	}
}
