/*
 * On Start, scales this Image up so that its sprite covers the UI canvas whenever the sprite is
 * smaller than the canvas on either side.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneMatchImage : MonoBehaviour
{

	void Start()
	{
		Adjust();
	}

	void Adjust()
	{
		var imageComp = GetComponent<Image>();
		var sprite = imageComp.sprite;

		if (sprite == null)
		{
			return;
		}

		var CanvasSize = GameRootBehaviour.I.UICanvas.GetComponent<RectTransform>().sizeDelta;
		var spriteSize = new Vector2(sprite.textureRect.width, sprite.textureRect.height);

		if(spriteSize.x >= CanvasSize.x && spriteSize.y >= CanvasSize.y)
		{
			return;
		}

		// A sprite that is relatively taller than the canvas is scaled to the canvas width, and
		// otherwise to its height, so both sides reach the canvas. Example: a 100x200 sprite on a
		// 400x600 canvas scales by 4.
		if (spriteSize.y / spriteSize.x >= CanvasSize.y / CanvasSize.x)
		{
			(transform as RectTransform).localScale = new Vector3(CanvasSize.x / spriteSize.x, CanvasSize.x / spriteSize.x);
		}
		else
		{
			(transform as RectTransform).localScale = new Vector3(CanvasSize.y / spriteSize.y, CanvasSize.y / spriteSize.y);
		}
	}



}
