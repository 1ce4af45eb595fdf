/*
 * Walks or teleports an entity between a set of positioner points, claiming one point at a time
 * through the positioner's busy and myObject fields; a point already marked busy is refused.
 * initPoints wraps the positioners as PathPoint2 entries. doRandMove claims a free point, releases
 * the old one, picks a direction animation on the EntityBase and sets moving, after which Update
 * steps toward the point each frame until stopMove snaps onto it, clears the situation and sends
 * "OnCome". doRandJump claims a point the same way and places the object there at once. Awake must
 * have cached es and trans first.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour
{
	public PathPoint2[] points;
	
	private PathPoint2 currentPoint;

	public float speed = 1.0f;

	private float dist = float.MaxValue;
	private float newDwist = float.MaxValue;

	EntityBase es;
	public bool moving = false;

	Transform trans;

	void Awake()
	{
		es = (EntityBase)(GetComponent(typeof(EntityBase)));
		trans = gameObject.transform;
	}

	void Update()
	{
		if(moving)
		{
			trans.localPosition = Vector3.MoveTowards(trans.localPosition, currentPoint.point.transform.localPosition, Time.deltaTime * speed);

			newDwist = Vector3.SqrMagnitude(trans.localPosition - currentPoint.point.transform.localPosition);
			// MoveTowards never overshoots, so arrival shows as the squared distance no longer
			// shrinking: once it reaches 0, the next frame gives 0 again and 0 <= 0 stops. dist
			// must be reset to MaxValue before each move, as doRandMove does.
			if(dist <= newDwist)
			{
				stopMove();
			}
			else
			{
				dist = newDwist;
			}
		}
	}

	public void initPoints(positioner[] pnts, float pSpeed)
	{
		speed = pSpeed;
		points = new PathPoint2[pnts.Length];
		
		for(int a = 0; a < pnts.Length; a++)
		{
			PathPoint2 p = new PathPoint2();
			p.name = a.ToString();
			p.point = pnts[a].gameObject;
			points[a] = p;
		}
	}

	/// <summary>
	/// With g null it releases p's positioner and returns null; otherwise it claims the positioner
	/// for g and returns p, or returns null when it is already busy. A null p returns null without
	/// touching anything.
	/// </summary>
	PathPoint2 associatePoint(PathPoint2 p, GameObject g)
	{
		if(p == null)
		{
			return null;
		}

		positioner pos = p.point.GetComponent<positioner>();

		if(g == null)
		{
			pos.myObject = null;
			pos.busy = false;

			return null;
		}
		else
		{
			if(pos.busy)
			{
				return null;
			}
			else
			{
				pos.busy = true;
				pos.myObject = g;
			}
		}
		return p;
	}

	/// <summary>
	/// When not moving, or with nedProc false, it only clears moving, with no snap and no OnCome.
	/// </summary>
	public void stopMove(bool nedProc = true)
	{
		if(moving && nedProc)
		{
			moving = false;
			if(currentPoint != null)
				trans.localPosition = currentPoint.point.transform.localPosition;
			if(es != null)
			{
				es.currentSituation = null;
				es.SendMessage("OnCome");
			}
		}
		else
		{
			moving = false;
		}
	}

	public bool doRandMove()
	{
		dist = float.MaxValue;
		moving = false;
		if(points.Length < 1)
		{
			Debug.Log("empty points");
			return false;
		}
		
		if(es == null)
		{
			Debug.Log("no state");
			return false;
		}
		
		// Only RANDOMMOVE picks a new point; in other situations the current point is kept and the
		// mover heads to it.
		if(es.currentSituation.situation == AnimationSituation.RANDOMMOVE)
		{		
			int pr = 0;
			// The scan starts one past a random index and wraps, skipping the current point. With
			// four points and a start of 2 it tries 3, 0, 1, 2, 3 and then gives up.
			for(int pos = Random.Range(0, points.Length-1); ; )
			{
				if(++pos >= points.Length)
				{
					pos = 0;
				}
				if(currentPoint == null || currentPoint != points[pos])
				{
					PathPoint2 nP = associatePoint(points[pos], gameObject);
					if(nP != null)
					{
						// The old point is released only after the new one is claimed, so a failed
						// scan leaves the current claim in place.
						currentPoint = associatePoint(currentPoint, null);
						currentPoint = nP;
						break;
					}
				}
				if(++pr > points.Length)
				{
					Debug.Log("no free");
					return false;
				}
			}
		}
		
		if(es != null && currentPoint != null)
		{
			float dz = trans.localPosition.z - currentPoint.point.transform.localPosition.z;
			float dx = trans.localPosition.x - currentPoint.point.transform.localPosition.x;
			
			if(dz < 0){ dz = -dz; }
			if(dx < 0){ dx = -dx; }
			// The larger of the x and z offsets picks the animation, with ties going to x. E.g.
			// from x 0, z 0 to x 3, z -5: dx 3 < dz 5, and 0 is not below -5, so MOVEBACK plays.
			if( dx < dz )
			{
				if(trans.localPosition.z < currentPoint.point.transform.localPosition.z)
				{
					es.ChangeViewState(AnimationSituation.MOVEFORW);
				}
				else
				{
					es.ChangeViewState(AnimationSituation.MOVEBACK);
				}
			}
			else
			{
				if(trans.localPosition.x < currentPoint.point.transform.localPosition.x)
				{
					es.ChangeViewState(AnimationSituation.MOVERIGHT);
				}
				else
				{
					es.ChangeViewState(AnimationSituation.MOVELEFT);
				}
			}
		}
		else
		{
			Debug.Log("null point");
			return false;
		}
		moving = true;
		return true;
	}	
		
	public bool doRandJump()
	{	
		moving = false;
		if(points.Length < 1)
		{
			Debug.Log("empty points");
			return false;
		}
		
		if(es == null)
		{
			Debug.Log("no state");
			return false;
		}
		
		int pr = 0;
		// Same wrapped scan as doRandMove, run regardless of situation and without resetting dist.
		for(int pos = Random.Range(0, points.Length-1); ; )
		{
			if(++pos >= points.Length)
			{
				pos = 0;
			}
			if(currentPoint == null || currentPoint != points[pos])
			{
				PathPoint2 nP = associatePoint(points[pos], gameObject);
				if(nP != null)
				{
					currentPoint = associatePoint(currentPoint, null);
					currentPoint = nP;
					break;
				}
			}
			if(++pr > points.Length)
			{
				Debug.Log("no free " + (points.Length-1));
				return false;
			}
		}
		trans.localPosition = currentPoint.point.transform.localPosition;

		return true;
	}
}
