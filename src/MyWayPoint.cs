using UnityEngine;

/// <summary>
/// Walks its object through points while go is set: first to last, or last to first when reverse.
/// </summary>
public class MyWayPoint : MonoBehaviour {
	public Transform[] points;
	public float speed = 2;
	public bool go;
	public bool reverse;
	int next;

	void Update () {
		if (!go || next >= points.Length)
			return;
		Transform point = points [reverse ? points.Length - 1 - next : next];
		transform.LookAt (point);
		transform.position = Vector3.MoveTowards (transform.position, point.position, speed * Time.deltaTime);
		if (transform.position == point.position)
			next++;
	}
}
