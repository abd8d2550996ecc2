/// <summary>
/// One way out of a waypoint, and how often, in percent, it is taken.
/// </summary>
[System.Serializable]
public class WayPointPercent {

	public WayPoint waypoint;
	public int percent;
}
