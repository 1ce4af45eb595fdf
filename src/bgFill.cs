using UnityEngine;
/*
 * отдельный отключатель - нужен для корректной работы других методов
 * так как ассоциируемый объект под другой системой отображения
 */
public class bgFill : MonoBehaviour
{
	public GameObject[] disablers;
	public static bgFill instance;
	void OnEnable()
	{
		instance = this;
		HiddenObjectProcessor.instance.Hide();
 		foreach(GameObject g in disablers)
		{
			g.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Reactivates the disablers while this component stays enabled. It does nothing until an
	/// OnEnable has set instance.
	/// </summary>
	public static void enableEl()
	{
		if(instance != null)
		{
			instance.OnDisable();
		}
	}
	
	void OnDisable()		
	{
 		foreach(GameObject g in disablers)
		{
			g.SetActive(true);
		}
	}
}
