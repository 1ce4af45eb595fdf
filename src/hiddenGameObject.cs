/*
 * A spawned tappable object whose icon is a child UISprite and whose fade is a UIPanel's alpha.
 * kill uses a ShowHideTweener when there is one, which later sends OnHide so the object destroys
 * itself; otherwise it destroys the object at once and returns false.
 */
using UnityEngine;

public class hiddenGameObject : MonoBehaviour 
{
	UISprite spr;
	
	public bool kill()
	{
		ShowHideTweener tw = GetComponent<ShowHideTweener>();
		if (tw != null)
		{
			tw.Hide();

			return true;
		} else
		{
			Debug.Log("no tween");
			Destroy(gameObject);
			return false;
		}
	}
	
	void OnHide()
	{
		Destroy(gameObject);
	}
	
	public float alpha
	{
		set
		{
			UIPanel pnl = GetComponent<UIPanel>();
			if (pnl)
			{
				pnl.alpha = value;
			}
		}
	}
	
	public string spriteName
	{
		get
		{
			// spr is cached only by the setter, so the getter returns an empty string until a name
			// has been set.
			if (spr)
			{
				return spr.spriteName;
			}
			return string.Empty;
		}
		
		set
		{			
			spr = GetComponentInChildren<UISprite>();
			if (spr)
			{
				spr.spriteName = value;
				spr.MakePixelPerfect();
			}
		}
	}
}
