/*
 * Singleton loading screen created on first access from the "LauncherDlg" asset. Awake binds its
 * child widgets through OutletInfosBehaviour. Show(parent, name) reads the parent's size, scales
 * the background to cover it, then reparents and activates the dialog. SetProgress takes a
 * percentage and a caption. The show-progress flag is static, so it carries over to any later
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingDlg : MonoBehaviour
{
	#region Mono Methods.
	public static LoadingDlg I
	{
		get
		{
			if(instance == null)
			{
				// Awake runs during Instantiate when the prefab is active, so Prog is bound before
				// RefreshProgressStatus uses it.
				var obj = ResourceEx.LoadMainAsset("LauncherDlg") as GameObject;
				obj = Instantiate(obj);
				instance = obj.GetComponent<LoadingDlg>();
				instance.RefreshProgressStatus();
			}
			return instance;
		}
	}

	void Awake()
	{
		var outlets = GetComponent<OutletInfosBehaviour>();
		outlets.Bind();
		ProgText = outlets.Get("ProgText") as Text;
		Prog = outlets.Get("Prog") as Image;
		warning = outlets.Get("WarningPanel") as RectTransform;
		background = outlets.Get("BG") as RectTransform;

		// The version warning panel stays visible only when the language is "cn".
		if( Localize.Language != "cn")
		{
			warning.gameObject.SetActive(false);
		}
	}
	#endregion

	#region Public Methods.


	//展示版本更新停服警告文本
	public void ShowWarnText()
	{
		warning.gameObject.SetActive(true);
	}
    
	public void Show(Transform parent,string name)
	{
		// screenSize must be captured before AdaptBG, which reads it.
		screenSize = parent.GetComponent<RectTransform>().rect.size;
		AdaptBG();
		
		gameObject.name = name;
		transform.SetParent(parent, false);
		gameObject.SetActive(true);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowProgressText(bool actived)
	{
		ShowProg = actived;
		RefreshProgressStatus();
	}

	public void SetProgress(float prog, string progText)
	{
		// prog is a percentage: 50 gives fillAmount 0.5.
		Prog.fillAmount = prog / 100;
		ProgText.text = progText;
	}
	#endregion

	#region Private Methods.
	void RefreshProgressStatus()
	{
		bool actived = ShowProg;
		// Toggles the parent of the fill image, so the whole progress bar group appears or
		// disappears.
		Prog.transform.parent.gameObject.SetActive(actived);
	}

	void AdaptBG()
	{
		float screenRatio = screenSize.y / screenSize.x;
		Vector2 bgSize = background.rect.size;
		float sizeRatio = bgSize.y / bgSize.x;
		
		// Cover scaling: a 1080x1920 screen (ratio 1.78) over a 1000x1000 background (ratio 1)
		// takes this branch, scale 1.92, giving 1920x1920 and overflowing the width.
		if(screenRatio > sizeRatio)
		{
			float scale = screenSize.y / bgSize.y;
			background.sizeDelta = bgSize * scale;
		}
		else
		{
			float scale = screenSize.x / bgSize.x;
			background.sizeDelta = bgSize * scale;
		}
	}
	#endregion

	#region Private Fields.

	static LoadingDlg instance = null;
	Text ProgText;
	Image Prog;

	RectTransform warning;
	RectTransform background;
	static bool ShowProg;

	Vector2 screenSize;
	#endregion
}
