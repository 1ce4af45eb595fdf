/*
 * On click, closes the story window, completing its quest once if completer is set.
 */
using UnityEngine;

public class StoryClose : MonoBehaviour
{
	public bool completer;
	
	private void OnClick()
	{
		if (completer)
		{
			completer = false;
			GUID.instance.storyWind.completeQuest();
		}
		GUID.instance.closeStory();
	}
}
