using UnityEngine;

/// <summary>
/// HUD experience bar: level, "exp / needed" and the fill of the current level.
/// </summary>
public class XpBar : MonoBehaviour
{
	public UILabel label;
	public UILabel levelLabel;
	public UIFilledSprite fill;

	void Awake()
	{
		Player.ExperienceChangeEvent += Refresh;
		Player.LevelUpEvent += Refresh;
	}

	void OnDestroy()
	{
		Player.ExperienceChangeEvent -= Refresh;
		Player.LevelUpEvent -= Refresh;
	}

	void Refresh()
	{
		int exp = Player.instance.experience;
		label.text = PlayerExperience.getLabel(exp);
		levelLabel.text = Player.instance.level.ToString();
		fill.fillAmount = PlayerExperience.GetProgress(exp) / 100f;
	}
}
