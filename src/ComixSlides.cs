using UnityEngine;

/// <summary>
/// Comic slides of the intro. A tap on the shown slide closes it and moves the tutorial on.
/// </summary>
public class ComixSlides : MonoBehaviour
{
	public static int slideNo;
	public GameObject[] slides;

	public void show(int slide)
	{
		slideNo = slide;
		gameObject.SetActive(true);
		for (int i = 0; i < slides.Length; i++)
			slides[i].SetActive(i == slide);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		gameObject.SetActive(false);
		Training.changeState(EnableAction.TO_SHOW_COMIX);
	}
}
