/*
 * Fold-out panel under a building entry, showing an upgrade text and a preview of the building's
 * next level. open and close tween its y scale between 0 and 1 and turn its collider on only while
 * open. Pressing it moves the camera to the building and clicks the building once the camera
 * arrives.
 */
using UnityEngine;

public class buildQuest_slider : MonoBehaviour
{
    public UILabel text;
    public StaticMovieClipBehaviour building;
    [System.NonSerialized]
    public buildQuest_menuItem Parent;

    public TweenScale Tweener;

    private BoxCollider clsn;

    public bool isOpen = false;

    /// <summary>
    /// Indexed by level: 0 is build, 1 to 4 upgrade, 5 finished.
    /// </summary>
    private static readonly string[] LevelTitles = new[]
                                                   {
                                                       "BQ_BUILD",
                                                       "BQ_UPGRADE",
                                                       "BQ_UPGRADE",
                                                       "BQ_UPGRADE",
                                                       "BQ_UPGRADE",
                                                       "BQ_END"
                                                   };

    public void Awake()
    {
        // Starts folded with its collider off, so it is hidden and cannot be pressed.
        transform.localScale = new Vector3(1, 0, 1);
        clsn = gameObject.GetComponent<BoxCollider>();
        clsn.enabled = false;
    }

    public void ApplyTarget(EntityVilla _target)
    {
        SetLevel(Parent.Level);
        // Set after SetLevel, so the low-level text replaces the level title.
        if (Player.instance.level < Parent.Target.levelToOpen)
        {
            text.text = Language.GetValue("BQ_LOWLEVEL");
        }
    }

    public void SetLevel(int _level)
    {
        // A pending reward text takes the place of the level title.
        text.text = Parent.Reward > 0 ? Language.GetValue("BQ_REWARD") : Language.GetValue(LevelTitles[_level]);
        building.swf = Parent.Target.texturedObject.GetComponent<StaticMovieClipBehaviour>().swf;
        // The preview shows the next level up to 5, e.g. level 2 uses the base symbol plus "3".
        building.symbolName = Parent.SymbolName + Mathf.Min(_level + 1, 5);
        building.update();
    }

    void TweenFree()
    {
        if (Tweener != null)
        {
            Destroy(Tweener);
            Tweener = null;
        }
    }
    void TweenMe(bool _opening)
    {
        // Only one TweenScale exists at a time; a new one starts from the current scale, so
        // reversing mid-tween has no jump.
        TweenFree();
        Tweener = gameObject.AddComponent<TweenScale>();
        Tweener.eventReceiver = gameObject;
        Tweener.from = gameObject.transform.localScale;
        if (_opening)
        {
            Tweener.to = new Vector3(1, 1, 1);
            Tweener.method = UITweener.Method.BounceIn;
            // The finish methods are named here and free the tween when it ends.
            Tweener.callWhenFinished = "onOpen";
            Tweener.duration = 0.6f;
        }
        else
        {
            Tweener.to = new Vector3(1, 0, 1);
            Tweener.method = UITweener.Method.EaseIn;
            Tweener.callWhenFinished = "onClose";
            Tweener.duration = 0.3f;
        }
    }

    public void open()
    {
        // Repeated open or close calls do nothing.
        if (isOpen) return;
        clsn.enabled = true;
        TweenMe(true);
        isOpen = true;
    }
    public void close()
    {
        if (!isOpen) return;
        clsn.enabled = false;
        TweenMe(false);
        isOpen = false;
    }

    void onOpen()
    {
        TweenFree();
    }
    void onClose()
    {
        TweenFree();
    }

    public void AtPositionEvent(GameObject go, bool needShowMenu, bool pMoving)
    {
        Parent.Target.OnClick();
        Control.Enable();
        // Unsubscribing makes the building click happen once per press.
        IsoCameraMove.cameraAtPosition -= AtPositionEvent;
    }

    void OnPress(bool isPressed)
    {
        if (!isPressed) return;
        Control.GUIClick = true;
        Control.instance.closeAllInterfaces();
        // Control stays disabled until the camera arrives and AtPositionEvent re-enables it.
        Control.Disable();
        IsoCameraMove.cameraAtPosition += AtPositionEvent;
        IsoCameraMove.SetTarget(Parent.Target.texturedObject, false, false);
        
    }
}
