/*
 * Resizes the parent RectTransform to follow this Text's own size plus margins, clamped between
 * minimum and maximum sizes, along the axis chosen by direction. It runs in edit mode too: Start
 * initializes, and every Update calls RefreshText, which in play mode stops working once the text
 * has stayed unchanged for one refresh. In Both mode with maxContentWidth set, it switches the
 * ContentSizeFitter between fitting the width and wrapping at that width. With disableOnEmpty,
 * empty text collapses the parent along the axis that grows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[ExecuteInEditMode]
public class MultiText : MonoBehaviour {
	RectTransform parent;

	RectTransform me;

	public enum AutoDirection {
		None,
		Horizontal,
		Vertical,
		Both
	}
	[Tooltip("节点的大小扩展方式")]
	public AutoDirection direction = AutoDirection.Vertical;

	[Tooltip("节点边缘相对父节点的边距的高度和")]
	public float marginHorizontal = 10f;
	[Tooltip("节点边缘相对父节点的边距的宽度和")]
	public float marginVertical;


	[Tooltip("节点的父节点的最低高度，0表示取当前父节点的高度")]
	public float minHeight;
	[Tooltip("节点的父节点的最小宽度，0表示取当前父节点的宽度")]
	public float minWidth;

	[Tooltip("节点的父节点的最大高度，0表示没有限制")]
	public float maxHeight;
	[Tooltip("节点的父节点的最大宽度，0表示没有限制")]
	public float maxWidth;

	[Tooltip("节点内容的最大宽度，0表示没有限制，Both类型下生效")]
	public float maxContentWidth;

	public bool disableOnEmpty;

	Text content;

	string preText;

	ContentSizeFitter sizeFitter;

	bool refreshed;

	void Awake()
	{
	}
	void Start()
	{
		Init();
	}

	void Update()
	{
		RefreshText();
	}




	void Init()
	{
		content = GetComponent<Text>();

		sizeFitter = GetComponent<ContentSizeFitter>();

		me = transform as RectTransform;

		if (direction == AutoDirection.None) direction = AutoDirection.Vertical;

		parent = transform.parent.transform as RectTransform;


		// Zero minimums are replaced by the parent's size at init, so the parent never shrinks
		// below its starting size; Init runs again only while content is null.
		var parentSize = parent.sizeDelta;
		if (minHeight.Equals(0)) minHeight = parentSize.y;
		if (minWidth.Equals(0)) minWidth = parentSize.x;
	}


	void RefreshText ()
	{
		if(content == null)
			Init();

		// In play mode an unchanged text still gets one more pass: the first frame that matches
		// preText sets refreshed and recomputes, and later frames return early. In edit mode every
		// Update recomputes.
		if (Application.isPlaying)
		{
			if (preText == content.text) {
				if (refreshed) return;

				refreshed = true;
			}
			else {
				refreshed = false;
			}
		}

		preText = content.text;

		Vector2 size;

		if(disableOnEmpty && System.String.IsNullOrEmpty(content.text))
		{
			if(direction == AutoDirection.Horizontal)
			{
				size = new Vector2(0, minHeight);
			}
			else if(direction == AutoDirection.Vertical)
			{
				size = new Vector2(minWidth, 0);
			}
			else
			{
				size = new Vector2(0, 0);
			}

			if(parent.sizeDelta != size)
			{
				parent.sizeDelta = size;
			}

			return;
		}

		// Example: with Horizontal, an own width of 120 and marginHorizontal 10, the width is 130;
		// with minWidth 100 and maxWidth 125 it is clamped to 125, and the height stays minHeight.
		if (direction == AutoDirection.Horizontal) {
			var w = me.sizeDelta.x + marginHorizontal;

			if (w < minWidth) w = minWidth;
			if (maxWidth > 0) w = Math.Min(w, maxWidth);

			size = new Vector2(w, minHeight);	
		} else if (direction == AutoDirection.Vertical) {
			var h = me.sizeDelta.y + marginVertical;

			if (h < minHeight) h = minHeight;
			if (maxHeight > 0) h = Math.Min(h, maxHeight);


			size = new Vector2(minWidth, h);	
		}
		else {

			if(maxContentWidth > 0){

				// If the text is wider than the limit, the width is fixed at maxContentWidth and
				// the height follows the wrapped text. Otherwise the width follows the unwrapped
				// text and the height is left as it is.
				if (content.preferredWidth > maxContentWidth) {
					me.sizeDelta = new Vector2(maxContentWidth, me.sizeDelta.y);
					sizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
					sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
				} else {
					sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
					sizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
				}
			}

			var w = me.sizeDelta.x + marginHorizontal;
			var h = me.sizeDelta.y + marginVertical;

			if (h < minHeight) h = minHeight;
			if (w < minWidth) w = minWidth;

			if (maxWidth > 0) w = Math.Min(w, maxWidth);
			if (maxHeight > 0) h = Math.Min(h, maxHeight);

			size = new Vector2(w, h);
		}

		if (parent.sizeDelta != size) {
			parent.sizeDelta = size;
		}
	}

	/// <summary>
	/// Adds a ContentSizeFitter that fits height to the text and leaves width free, but only when
	/// the object has none yet.
	/// </summary>
	void AssureContentSizeFilter(){
		var comp = GetComponent<ContentSizeFitter>();
		if(comp == null)
		{
			comp = gameObject.AddComponent<ContentSizeFitter>();
			comp.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			comp.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		}
	}
}
