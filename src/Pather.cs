using UnityEngine;

/// <summary>
/// Walks its object along a route of named points, resting curPause (pause) at each and turning at
/// the ends. moveTo(name) makes it stop at that point, WalkTo goes straight to a place; both send
/// MOB_COME on arrival. waitTraining holds it still until the tutorial lets it go.
/// </summary>
public class Pather : MonoBehaviour
{
	public Transform[] points;
	public float speed = 1f;
	public float pause = 3f;
	public Transform currentPoint;
	public bool reverseMoving;
	public bool waitTraining;
	public float curPause;

	private string goal;
	private bool direct;
	private Vector3 place;
	private Transform next;

	void Awake()
	{
		if (currentPoint == null && points.Length > 0)
			currentPoint = points[0];
	}

	public Transform getPoint(string pName)
	{
		foreach (Transform point in points)
			if (point.name == pName)
				return point;
		return null;
	}

	public void WalkTo(Vector3 pPlace)
	{
		place = pPlace;
		direct = true;
	}

	// null walks the route again without stopping.
	public void moveTo(string point)
	{
		goal = point;
		if (currentPoint != null && currentPoint.name == point)
			Training.changeState(EnableAction.MOB_COME, gameObject);
	}

	// Moves toward a place; true once there.
	bool step(Vector3 target)
	{
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		return transform.position == target;
	}

	void Update()
	{
		if (direct)
		{
			if (step(place))
			{
				direct = false;
				Training.changeState(EnableAction.MOB_COME, gameObject);
			}
			return;
		}
		if (waitTraining || currentPoint == null || (goal != null && currentPoint.name == goal))
			return;
		if (next == null)
		{
			if ((curPause -= Time.deltaTime) > 0)
				return;
			int i = System.Array.IndexOf(points, currentPoint) + (reverseMoving ? -1 : 1);
			if (i < 0 || i >= points.Length)
			{
				reverseMoving = !reverseMoving;
				i = System.Array.IndexOf(points, currentPoint) + (reverseMoving ? -1 : 1);
			}
			next = points[Mathf.Clamp(i, 0, points.Length - 1)];
		}
		if (step(next.position))
		{
			currentPoint = next;
			next = null;
			curPause = pause;
			if (currentPoint.name == goal)
				Training.changeState(EnableAction.MOB_COME, gameObject);
		}
	}
}
