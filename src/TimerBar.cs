using UnityEngine;

// The countdown of a growing or building entity: time left and progress; closes itself at the end.
public class TimerBar : MonoBehaviour
{
	public UILabel label;
	public UIFilledSprite bar;

	private EntityBase entity;

	public void init(EntityBase pEntity)
	{
		entity = pEntity;
		Update();
		Training.changeState(EnableAction.ENTITY_TIMER_SHOW, pEntity.gameObject);
	}

	public void close()
	{
		entity = null;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (entity == null)
			return;
		if (entity.currentTimer <= Clocks.time)
		{
			close();
			return;
		}
		label.text = Clocks.secToStr(entity.currentTimer - Clocks.time);
		bar.fillAmount = entity.percent / 100f;
	}
}
