/*
 * Disables a Button for a countdown and shows the time left in a Text. When time runs out or
 * InterruptWaiting is called, it re-enables the Button and puts back the Text's raw text. SetInfo
 * chooses whether the Text is hidden while idle, what the idle text is and how the time is
 * formatted. An OnTimer call repeated once a second, timed on DateMgr.Local, updates the text and
 * detects the deadline.
 */
using UnityEngine;
using UnityEngine.UI;
using Mars.Core;

public class TimeButton : MonoBehaviour
{
	public Text TimeText;
	Button button;

	bool isInited;
	bool isWaiting;
	long deadline;

	int currFormat;
	string rawText;

	bool disableOnIdle;

	void Awake(){
		Init ();
	}

	void Init(){
		if(isInited) return;

		isInited = true;

		if(TimeText == null){
			TimeText = this.GetComponentInChildren<Text>();
		}

		button = GetComponent<Button>();
	}

	public void SetInfo(bool disableOnIdle = false, string rawText = "", int format = 0){
		this.disableOnIdle = disableOnIdle;
		this.rawText = rawText;
		currFormat = format;
	}

	/// <summary>
	/// Turns an absolute time on the DateMgr.Game clock into a duration; zero or past times do
	/// nothing.
	/// </summary>
	public void SetWaitingByServerTime(long serverTime){
		if(serverTime == 0) return;

		var now = DateMgr.Game.Now;

		if(now >= serverTime) return;

		SetWaiting(serverTime - now);
	}

	public void SetWaiting(long waitingTime){

		Init();

		// A running countdown is cancelled first, so calling again restarts it instead of stacking
		// timers; a time of zero or less then leaves the button idle.
		if(isWaiting){
			InterruptWaiting();
		}

		if(waitingTime <= 0) return;

		deadline = DateMgr.Local.Now + waitingTime;

		ChangeToWaiting();
	}

	public void InterruptWaiting(){

		Init();

		if(!isWaiting) return;

		ChangeToIdle();
	}

	void OnTimer(){

		if(!isWaiting) return;

		long now = DateMgr.Local.Now;

		if(now >= deadline){
			ChangeToIdle();
		}else{
			ShowCountDownText();
		}

	}

	void ShowCountDownText(){

		long now = DateMgr.Local.Now;

		long left = deadline - now;

		if(left < 0) left = 0;

		switch(currFormat){
			case 0:
				// Format 0 shows the raw remaining value in parentheses, and any other format uses
				// UCSUtil.GetFormatTime.
				TimeText.text = StringUtil.FormatString("({0})", left);
				break;
			default:
				TimeText.text = UCSUtil.GetFormatTime(left);
				break;
		}
	}

	void ChangeToWaiting(){

		if(disableOnIdle) TimeText.gameObject.SetActive(true);
		ShowCountDownText();
		// The first tick comes one second after the text is drawn above.
		InvokeRepeating("OnTimer", 1, 1);
		button.interactable = false;
		isWaiting = true;
	}

	void ChangeToIdle(){

		if(disableOnIdle) TimeText.gameObject.SetActive(false);
		TimeText.text = rawText;
		CancelInvoke("OnTimer");
		button.interactable = true;
		isWaiting = false;
	}

}
