/*
 * Controls the tutorial dialog: its visibility, the character face, the speed-up button action and
 * two layouts for the speech bubble. Showing activates the object, while hiding goes through
 * OnHide, which deactivates it.
 */
using UnityEngine;

public class TraningWindow : MonoBehaviour
{
	public UILabel UItext;
	public UILabel UIbuttonText;
	public UISprite face;
	public UnityEngine.GameObject Button;
	public UnityEngine.GameObject CarBut;
	public UnityEngine.GameObject SpeedBut;
	public UnityEngine.GameObject ButBuild;
	public UnityEngine.GameObject ButNotBuild;

	// Own components
	[UnityEngine.HeaderAttribute("Own components")]
	public GameObject Bubble;
	public GameObject BubbleBack;

	public enum WindowLayout
	{
		DEFAULT,
		SLIM
	}

	public bool visible
	{
		get{ return gameObject.activeSelf; }
		set{
			if (value)
				gameObject.SetActive (true);
			else
				OnHide ();
		}
	}
	
	public void faceInit(string charName)
    {
        face.spriteName = charName;
		face.MakePixelPerfect ();
        // After MakePixelPerfect sets the face's native size, it is scaled up three times in x and
        // y, with z set to 1.
        face.transform.localScale = new Vector3(face.transform.localScale.x * 3, face.transform.localScale.y * 3, 1);
    }

	/// <summary>
	/// The speed-up button finishes the timer of the object the player has just tapped (BOOST_2,
	/// VILLA_9).
	/// </summary>
	public void SpeedUp()
	{
		// Acts on whichever entity Control currently holds as its target.
		Control.currentTargetEntity.boost();
	}

	void OnHide()
	{
	gameObject.SetActive(false);
	}

	/// <summary>
	/// Compared with DEFAULT, SLIM raises the bubble and shortens its backing from a height of 334
	/// to 250. Both layouts keep the same x positions.
	/// </summary>
	public void SetLayout(WindowLayout _layout)
	{
		switch (_layout)
		{
		case WindowLayout.DEFAULT:
			Bubble.transform.localPosition = new Vector3 (720f, 43f, 0f);
			BubbleBack.transform.localPosition = new Vector3 (-174f, -21f, 0f);
			BubbleBack.transform.localScale = new Vector3 (1036f, 334f, 1f);
			break;
		case WindowLayout.SLIM:
			Bubble.transform.localPosition = new Vector3 (720f, 160f, 0f);
			BubbleBack.transform.localPosition = new Vector3 (-174f, 5f, 0f);
			BubbleBack.transform.localScale = new Vector3 (1036f, 250f, 1f);
			break;
		}
	}
}
