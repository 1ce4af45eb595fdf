/*
 * Queues pickup and spend popups and releases them one at a time, turning each world object's
 * screen position into a flying icon under this container. DropItem adds an entry: a negative
 * count is shown at once, while other counts wait for the timer that Update counts down. doDrop
 * takes the oldest entry, sends negative counts to Use and the rest to Drop, and re-arms a 0.1 s
 * gap while entries remain, so a burst of drops appears staggered.
 */
using System.Collections.Generic;
using UnityEngine;

public class stackClass
{
	public string name;
	public GameObject obj;
	public int count;
}
public class DropContainer : MonoBehaviour
{
	public DropItem DropItemPrefab;
	public UISprite MainStar;
	public UISprite CoinIcon;
	public UISprite RubyIcon;
	/// <summary>
	/// Used first-in first-out despite its name: entries are added at the end and taken from index
	/// 0.
	/// </summary>
	private List<stackClass> stack = new List<stackClass>();
	/// <summary>
	/// A negative value means no countdown is running; Update only counts down while this is zero
	/// or above.
	/// </summary>
	private float wait = -0.1f;
	
    public void DropItem(string pType, GameObject obj, int pCount)
    {
        stackClass a = new stackClass();
        a.name = pType;
        a.obj = obj;
        a.count = pCount;

        stack.Add(a);

        // A negative count runs doDrop right away, and doDrop pops the oldest queued entry.
        if (a.count < 0)
        {
            doDrop();
        }
        else
        if (wait <= 0)
        {
            // Starts a countdown only when none is running; a running countdown is left alone so
            // the existing gap is kept.
            wait = 0.01f;
        }
    }

    private void Update()
    {
        if (wait >= 0)
        {
            wait -= Time.deltaTime;
            if (wait < 0)
            {
                doDrop();
            }
        }
    }

	private void doDrop()
	{
        // Needs at least one queued entry.
        stackClass a = stack[0];
        stack.RemoveAt(0);

        // An entry whose object has been destroyed is still removed from the queue but shows
        // nothing.
        if (a.obj != null)
		{
            if (a.count < 0)
                Use(a.name, a.obj, -a.count);
            else
                Drop(a.name, a.obj, a.count);
		}

        if (stack.Count > 0)
        {
            wait = 0.1f;
        }
	}

	private void Drop(string pType, GameObject obj, int count)
	{
		// Viewport 0..1 is scaled to pixels, then y is shifted down by the screen height and
		// everything is scaled by pixelSizeAdjustment; e.g. centre of a 1920x1080 screen with coef
		// 1 gives (960, -540).
		Vector3 screenPos = Camera.main.WorldToViewportPoint(obj.transform.position);
		screenPos.Scale(new Vector3(Screen.width, Screen.height, 1));
		float coef = UIRoot.list[0].pixelSizeAdjustment;
		DropItem tempDropItem = (DropItem)Instantiate(DropItemPrefab);
		tempDropItem.transform.parent = transform;
		tempDropItem.transform.localPosition = new Vector3(screenPos.x * coef, (screenPos.y - Screen.height) * coef, 0.0f);
		tempDropItem.transform.localScale = Vector3.one;
		tempDropItem.Icon.spriteName = pType;
		tempDropItem.Icon.MakePixelPerfect();
		if (count > 0)
        	tempDropItem.Count.text = "+" + count.ToString();
        else
            tempDropItem.Count.gameObject.SetActive(false);

		Vector3 tempPos;
		// Stays NONE for coin and ruby, so those icons trigger no pulse when their flight ends.
		DropItem.DropTo dropTo = global::DropItem.DropTo.NONE;
		bool direction;

		switch (pType)
		{
			case "experience":
				tempPos = transform.InverseTransformPoint(MainStar.transform.position);
				dropTo = global::DropItem.DropTo.EXP;
				direction = true;
				break;
			case "coin":
				tempPos = transform.InverseTransformPoint(CoinIcon.transform.position);
				direction = true;
				break;
			case "ruby":
				tempPos = transform.InverseTransformPoint(RubyIcon.transform.position);
				direction = true;
				break;
			// Any other sprite name flies 600 units right of the main star, wobbles the other way
			// and pulses the store icon on arrival.
			default:
				dropTo = global::DropItem.DropTo.STORE_RED;
				tempPos = transform.InverseTransformPoint(MainStar.transform.position) + new Vector3(600, 0, 0);
				direction = false;
				break;
		}

		tempDropItem.DoDrop(tempPos, direction, dropTo);
	}

	private void Use(string pType, GameObject obj, int count)
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(obj.transform.position);
		screenPos.Scale(new Vector3(Screen.width, Screen.height, 1));
		float coef = UIRoot.list[0].pixelSizeAdjustment;
		DropItem tempDropItem = (DropItem)Instantiate(DropItemPrefab);
		tempDropItem.transform.parent = transform;
		// Spend popups start up to 50 pixels right and 30 pixels above the object, at 0.7 scale.
		tempDropItem.transform.localPosition = new Vector3(((screenPos.x + (1 - Random.value)*50)* coef), ((screenPos.y + 30) - Screen.height)*coef , 0.0f);
		tempDropItem.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		tempDropItem.Icon.spriteName = pType;
		tempDropItem.Icon.MakePixelPerfect();
		if (count > 0)
			tempDropItem.Count.text = "-" + count.ToString();
		else
			tempDropItem.Count.gameObject.SetActive(false);
        Vector3 tempPos;
        tempPos = tempDropItem.transform.localPosition;
        // Target is 25 scaled units below the start, so the icon sinks while it fades.
        tempPos.y -= 25 * coef;
        tempDropItem.doUse(tempPos);
    }
}
