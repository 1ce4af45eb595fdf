/*
 * One tourist task icon in the wharf window. It shows the entity's face and a done mark, and a
 * click closes the window and moves the camera to the entity if that entity is active.
 */
using UnityEngine;

public class WharfTaskItem : MonoBehaviour {
	public UISprite faceSprite;
	public GameObject taskDone;
	
	EntityBase myEntity;
	
	public void SetItem(bool done, EntityBase entity)
	{
		if (done){
			taskDone.SetActive(true);
		} else {
			taskDone.SetActive(false);
		}
		
		myEntity = entity;
		// The sprite name is the entity GameObject's name.
		faceSprite.spriteName = entity.gameObject.name;
	}
	
	void OnClick()
	{
		if (myEntity!= null && myEntity.gameObject.activeSelf){
			WharfWindow.instance.visible = false;
			IsoCameraMove.SetTarget(myEntity.texturedObject, true);
		}
	}
}
