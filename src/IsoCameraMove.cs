using UnityEngine;

public delegate void CameraAtPos(GameObject go, bool needShowMenu, bool pMoving);

/// <summary>
/// Moves Camera.main over the map: pans by screen pixels, glides (moveTime) until a target is in the
/// middle of the screen, or keeps a followed object there. cameraAtPosition is raised when a glide to a
/// SetTarget object ends.
/// </summary>
public static class IsoCameraMove
{
	public const float moveTime = 0.3f;

	public static event CameraAtPos cameraAtPosition;

	private static GameObject target;
	private static GameObject followed;
	private static bool showMenu;
	private static bool moving;
	private static Vector3 from;
	private static Vector3 to;
	private static float progress = -1;
	private static Driver driver;

	// Runs the glide and the follow every frame.
	class Driver : MonoBehaviour
	{
		void Update()
		{
			step();
		}
	}

	static Transform cam
	{
		get { return Camera.main.transform; }
	}

	// The point of the plane at height y seen at a viewport point.
	static Vector3 ground(float vx, float vy, float y)
	{
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(vx, vy, 0));
		return ray.GetPoint((y - ray.origin.y) / ray.direction.y);
	}

	// How far the camera must go for p to be in the middle of the screen.
	static Vector3 shiftTo(Vector3 p)
	{
		Vector3 d = p - ground(0.5f, 0.5f, p.y);
		return new Vector3(d.x, 0, d.z);
	}

	static void start()
	{
		if (driver == null)
			driver = new GameObject("IsoCameraMove").AddComponent<Driver>();
	}

	// dx, dy: screen pixels the view moves by (previous minus current finger position).
	public static void moveBy(float dx, float dy)
	{
		Vector3 d = ground(0.5f + dx / Screen.width, 0.5f + dy / Screen.height, 0) - ground(0.5f, 0.5f, 0);
		cam.position += new Vector3(d.x, 0, d.z);
	}

	public static void SetTarget(GameObject go, bool needShowMenu = false, bool pMoving = false)
	{
		if (go == null)
			return;
		target = go;
		showMenu = needShowMenu;
		moving = pMoving;
		glide(go.transform.position);
	}

	public static void SetTarget(Vector3 position)
	{
		target = null;
		glide(position);
	}

	static void glide(Vector3 position)
	{
		start();
		from = cam.position;
		to = from + shiftTo(position);
		progress = 0;
	}

	public static void GoToPosition(GameObject go)
	{
		cam.position += shiftTo(go.transform.position);
	}

	public static void follow(GameObject go)
	{
		followed = go;
		if (go != null)
			start();
	}

	static void step()
	{
		if (progress >= 0)
		{
			progress += Time.deltaTime / moveTime;
			cam.position = Vector3.Lerp(from, to, progress);
			if (progress < 1)
				return;
			progress = -1;
			GameObject go = target;
			target = null;
			if (go != null && cameraAtPosition != null)
				cameraAtPosition(go, showMenu, moving);
		}
		else if (followed != null)
			cam.position += shiftTo(followed.transform.position);
	}
}
