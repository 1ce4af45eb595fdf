// Stand-in for the sprite-sheet / SWF animation players (a renderer): they keep the symbol, file,
// frame and playing values that the game sets and draw nothing.
using UnityEngine;

public class SpriteSheetMovieClipBehaviour : MonoBehaviour {
	public class SpriteSheet {
		public int anim = -1;
		
		public void playAnim(int index){
			anim = index;
		}
	}
	
	public string symbolName;
	public int gotoAndStopFrame;
	public bool playing;
	public int frame;
	public SpriteSheet spriteSheet = new SpriteSheet();
	
	/// <summary>
	/// Re-reads the settings: the shown frame becomes gotoAndStopFrame.
	/// </summary>
	public void Awake(){
		frame = gotoAndStopFrame;
	}
}

public class StaticMovieClipBehaviour : MonoBehaviour {
	public string symbolName;
	public string swf;
	public string shown;
	
	/// <summary>
	/// Rebuilds the picture from swf and symbolName.
	/// </summary>
	public void Awake(){
		shown = swf + ":" + symbolName;
	}
	
	public void update(){
		Awake();
	}
}

public class StatePlayer : MonoBehaviour {
	public string symbolName;
	public string swf;
	
	public string AnimationFile(){
		return swf;
	}
}

public class StatePlayerStatic : StatePlayer {
}

[System.Serializable]
public class PercentView {
	public string name;
	public bool playSound;
}
