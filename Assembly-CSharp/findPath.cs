using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class findPath : MonoBehaviour {
	
	public List<WayPoint> route;
	public WayPoint start;
	public WayPoint end;
	public float speed = 1.0F;

	private Transform t;
	private int i = 0;

	void Start () {
		route = findRouteTo (start, end);
		t = this.gameObject.transform;
	}

	void Update () {
		if (i < route.Count) {
			float dist = Vector3.Distance(t.position, route[i].transform.position);
			t.position = Vector3.Lerp(t.position, route[i].transform.position, speed * Time.deltaTime / dist);
			if(dist < 0.1) i++;
		}
	}

	/// <summary>
	/// Breadth-first search, so the route has the fewest hops. A destination unreachable from the
	/// origin throws KeyNotFoundException in the walk back.
	/// </summary>
	public List<WayPoint> findRouteTo(WayPoint origin, WayPoint destination) {
		Dictionary<WayPoint, WayPoint> dict = new Dictionary<WayPoint, WayPoint>();
		// The origin's null parent is what stops the backtrack loop.
		dict.Add (origin, null);
		
		Queue<WayPoint> queue = new Queue<WayPoint>();
		queue.Enqueue (origin);
		while(queue.Count > 0) {
			WayPoint current = queue.Dequeue();
			if(current == null) continue;
			foreach(WayPointPercent wp in current.outs) {
				if(!dict.ContainsKey(wp.waypoint)) {
					queue.Enqueue(wp.waypoint);
					dict.Add(wp.waypoint, current);
				}
			}
		}

		List<WayPoint> ret = new List<WayPoint> ();
		WayPoint crawl = destination;
		while (crawl != null) {
			ret.Insert (0, crawl);
			crawl = dict[crawl];
		}

		return ret;
	}
}
