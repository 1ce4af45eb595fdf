/*
 * One friend or worker cell. setEmpty shows the invite prompt, and setFull shows the worker and
 * picks the gift button or a countdown by comparing the friend's present time with Clocks.time.
 * Update refreshes the countdown each frame and calls setFull once it runs out, which swaps in the
 * send button. OnClick either opens the friends list or sends a gift through Onliner, and
 * onGiftSent applies the reply. sendBut, waitTimer and addLabel may be null for cells that lack
 * them.
 */
using UnityEngine;

public class SocialItem : MonoBehaviour
{
    public UILabel Name;
    public UISprite Face;
    /// <summary>
    /// Kept between calls so setFull(null) and Update can reuse the last worker.
    /// </summary>
    string workerID;

    public GameObject addButton;
    public UILabel addLabel;
    public GameObject sendBut;
    public GameObject waitIcon;
    public GameObject waitTimerIcon;
    public UILabel waitTimer;

    public bool empty;

    public void setEmpty()
    {
        empty = true;
        Name.gameObject.SetActive(false);
        Face.gameObject.SetActive(false);
        if (sendBut != null)
        {
            sendBut.SetActive(false);
        }
        // Only waitTimer is checked; waitIcon and waitTimerIcon are expected to exist whenever it
        // does.
        if (waitTimer != null)
        {
            waitIcon.SetActive(false);
            waitTimerIcon.SetActive(false);
            waitTimer.gameObject.SetActive(false);
        }
        if (addLabel != null)
        {
            addLabel.gameObject.SetActive(true);
            addLabel.text = Language.GetValue("NEED_WORKER");
        }
        addButton.SetActive(true);
    }

    public void Active(bool active)
    {
        // An inactive cell ignores clicks, hides its contents and is drawn at 60 % alpha.
        gameObject.collider.enabled = active;
        addButton.SetActive(active);
        Name.gameObject.SetActive(active);
        Face.gameObject.SetActive(active);
        if (active)
        {
            gameObject.GetComponent<UIPanel>().alpha = 1.0f;
        }
        else
        {
            gameObject.GetComponent<UIPanel>().alpha = 0.6f;
        }
    }

    public void setFull(string ID = null)
    {
        empty = false;
        if (addLabel != null)
        {
            addLabel.gameObject.SetActive(false);
        }
        addButton.SetActive(false);
        Name.gameObject.SetActive(true);
        Face.gameObject.SetActive(true);
        
        // A null ID keeps the previous worker, which Update relies on when it calls setFull(null).
        if (ID != null)
        {
            workerID = ID;
        }
        if (workerID == null)
        {
            Debug.LogError("workerID is null!");
            return;
        }

        if (sendBut != null && !Friends.instance.friends.ContainsKey(workerID))
        {
            // A fake inhabitant ("0") is no friend: it shows neither the gift button nor a countdown.
            sendBut.SetActive(false);
            waitIcon.SetActive(false);
            waitTimerIcon.SetActive(false);
            waitTimer.gameObject.SetActive(false);
        }
        else if (sendBut != null)
        {
            // present holds the time when the next gift is allowed; a time already past means a
            // gift can be sent now.
            if (Friends.instance.friends[workerID].present < Clocks.time)
            {
                sendBut.SetActive(true);
                waitIcon.SetActive(false);
                waitTimerIcon.SetActive(false);
                waitTimer.gameObject.SetActive(false);
            }
            else
            {
                sendBut.SetActive(false);
                waitIcon.SetActive(true);
                waitTimerIcon.SetActive(true);
                waitTimer.gameObject.SetActive(true);
                // Initial text from the remaining seconds; Update rewrites it each frame while the
                // countdown is visible.
                waitTimer.text = Clocks.secToStr(Friends.instance.friends[workerID].present - Clocks.time);
            }
        }
    }

    void Update()
    {
        if (waitTimerIcon != null)
        {
            // Does nothing unless the countdown is shown for a known friend.
            if (!waitTimerIcon.activeInHierarchy || workerID == null || !Friends.instance.friends.ContainsKey(workerID))
            {
                return;
            }
            if (Friends.instance.friends[workerID].present < Clocks.time)
            {
                // The wait is over: setFull(null) hides the countdown and shows the send button.
                setFull(null);
            }
            waitTimer.text = Clocks.HourTime(Friends.instance.friends[workerID].present - Clocks.time);
        }
    }

    public void OnClick()
    {
        if (empty)
        {
            GUID.instance.callFriends(true);
        }
        else      
        if (Friends.instance.friends.ContainsKey(workerID) && Friends.instance.friends[workerID].present < Clocks.time && Training.isEnabled(EnableAction.FRIEND_SEND_GIFT))
        {
            // Reached only when the friend's wait has passed and the tutorial allows gifts;
            // offline players get a connection message instead.
            if (Onliner.isOnline)
            {
                StartCoroutine(Onliner.sendGift(workerID, 1, onGiftSent));
            }
            else
            {
                GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
            }
        }
    }

    void onGiftSent(string pMsg)
    {
        // Empty reply means no connection, "1" success, "-1" the friend could not receive it, and
        // any other reply friend not found.
        if (pMsg == string.Empty)
        {
            GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
        }
        else
        if (pMsg == "1")
        {
            PlayerItems.AddItem("coin", 5, gameObject);
            // Rewards 5 coins and blocks the next gift for 43200 s, i.e. 12 hours.
            Friends.instance.friends[workerID].present = Clocks.time + 43200L;
            Sections.changed = true;
        }
        else
        if (pMsg == "-1")
        {
            GUID.instance.message(Language.GetValue("GIFT_SENDING"), Language.GetValue("FRIEND_NOT_GOT_GIFT", Friends.instance.friends[workerID].Name));
        }
        else
        {
            GUID.instance.message(Language.GetValue("GIFT_SENDING"), Language.GetValue("FRIEND_NOT_FOUND", Friends.instance.friends[workerID].Name));
        }

    }
}
