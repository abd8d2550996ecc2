/*
 * Walks this object through the route array in order, stepping on once within 0.1 units and
 * halting after the last waypoint.
 */
using UnityEngine;

public class predefinedPath : MonoBehaviour {

	public WayPoint[] route;
	public float speed = 1.0F;

	private Transform t;
	private int i = 0;

	void Start () {
		t = this.gameObject.transform;
	}
	
	void Update () {
		if (i < route.Length) {
			float dist = Vector3.Distance(t.position, route[i].transform.position);
			// A fraction of speed*deltaTime/dist covers roughly speed units per frame-second.
			t.position = Vector3.Lerp(t.position, route[i].transform.position, speed * Time.deltaTime / dist);
			if(dist < 0.1) i++;
		}
	}
}
