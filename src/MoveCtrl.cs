/*
 * Scrolls a UI element down at a fixed speed every physics step, and once it has dropped one full
 * own height below its parent's origin, lifts it by OurLength so a stack of tiles keeps looping.
 */
using UnityEngine;

public class MoveCtrl : MonoBehaviour {

    private float moveSpeed;

    public float MoveSpeed { set { moveSpeed = value; } }

    private Vector3 initPos;

    public Vector3 InitPos {
        set {
            initPos = value;
			transform.localPosition = initPos;
        }
    }

    public float OurLength;


	float myHeight;
	RectTransform myRect;

	void Awake()
	{
		myRect = transform.GetComponent<RectTransform>();

		// 有了锚点后，不歧义
		myHeight = myRect.rect.size.y;
	}

    void FixedUpdate()
    {
        // A zero speed leaves the element still; ScrollManager sets the speed through MoveSpeed.
        if (moveSpeed.Equals(0)) return;

        transform.Translate(Vector3.down * moveSpeed * Time.deltaTime, Space.World);


		if (myRect.localPosition.y <= -myHeight)
        {
			// Lifting by the whole stack length keeps this tile's spacing to the others; x is
			// reset to 0.
			transform.localPosition = new Vector3(0, myRect.localPosition.y + OurLength, 0);
        }

    }

}
