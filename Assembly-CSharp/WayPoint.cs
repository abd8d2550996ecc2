using UnityEngine;
using System.Collections.Generic;

public class WayPoint : MonoBehaviour {

	public List<WayPointPercent> outs;

	/// <summary>
	/// Draws one of outs at random, each as often as its percent says; an out at 0 never comes up.
	/// randomPath, the only caller, passes true.
	/// </summary>
	public WayPoint getNextWaypoint(bool random) {
		int total = 0;
		foreach(WayPointPercent wp in outs) total += wp.percent;
		int draw = Random.Range(0, total);
		foreach(WayPointPercent wp in outs) {
			if(draw < wp.percent) return wp.waypoint;
			draw -= wp.percent;
		}
		return null;
	}
}
