/*
 * Holds the per-level experience thresholds and maps experience to a level, remembering the
 * current level's bounds in maxExp and minExp for the progress label and percentage.
 */
using UnityEngine;

[System.Serializable]
public class ExperienceType{
	public int experience = 100;	
	public ItemPrice[] Bonus;
}

public class PlayerExperience : MonoBehaviour {
	public ExperienceType[] types;
	public static PlayerExperience instance;	
	public static int maxExp, minExp;
	
	private void Awake(){
		instance = this;
	}
	
	public static int GetLevel(int experience){
		int level = 0;
		for(int i=0; i<instance.types.Length; i++){
			// Thresholds [100, 300, 600]: 150 stops at index 1, giving level 1 with bounds 100 and
			// 300 and a progress of 25. 50 stops at index 0, which is raised to level 1.
			if(instance.types[i].experience > experience || i == instance.types.Length - 1) {
				level = i;
				maxExp = instance.types[i].experience;
				if(i > 0) {
					minExp = instance.types[i-1].experience;
				}
				else {
					minExp = 0;
				}
				break;
			}
		}
		
		if(level >= instance.types.Length){
			level = instance.types.Length-1;
		}

		if(level == 0){
			level = 1;
		}
		return level;
	}

	public static ItemPrice[] getBonus(int pLevel) {
		if(pLevel - 1 < instance.types.Length) {
			return instance.types[pLevel - 1].Bonus;
		}
		return null;
	}


	public static string getLabel(int exp) {
		return (exp - minExp).ToString() + " / " + (maxExp - minExp).ToString();
	}
	
	public static float GetProgress(int experience) {
		return (float)(experience - minExp) / (float)(maxExp - minExp) * 100;
	}
}
