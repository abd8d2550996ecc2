/*
 * Moves this object toward target at about speed units per second, replacing target with
 * target.getNextWaypoint(true) once within 0.1 units.
 */
using UnityEngine;

public class randomPath : MonoBehaviour {
	
	public WayPoint target;
	public float speed = 1.0F;
	private Transform t;

	void Start () {
		t = this.gameObject.transform;
	}

	void Update () {
		float dist = Vector3.Distance(t.position, target.transform.position);
		t.position = Vector3.Lerp(t.position, target.transform.position, speed * Time.deltaTime / dist);
		if(dist < 0.1) target = target.getNextWaypoint(true);
	}

}
