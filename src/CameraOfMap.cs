/*
 * Keeps a camera inside a map rectangle. SetMapRect stores the bounds, and each SetPosition call
 * clamps the requested centre so that half a screen on every side stays within those bounds. The z
 * value captured in Start is kept. SetPosition relies on trans, which is assigned in Start, so
 * Start must have run first.
 */
using UnityEngine;

public class CameraOfMap : MonoBehaviour
{
    private Rect mapRect;

    private Transform trans;

    private Vector3 initPosition;

    private void Start()
    {
        trans = transform;
        initPosition = transform.position;
    }

    public void SetMapRect(Rect rect)
    {
        mapRect = rect;
    }

    /// <summary>
    /// Each axis is clamped separately, and when the map is no wider than the screen on an axis the
    /// camera centres on the map instead. Example: with a map spanning x 0 to 2000 and a half width
    /// of 360, pos.x 100 becomes 360 and 1900 becomes 1640.
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        
        float halfWidth = Platform.HalfOfScreenWidth;
        float halfHeight = Platform.HalfOfScreenHeight;

        //剪切地图显示范围
        float x = pos.x;
        if (mapRect.width <= halfWidth * 2)
        {
            x = mapRect.center.x;
        }
        else if (x < mapRect.xMin + halfWidth)
        {
            x = mapRect.xMin + halfWidth;
        }
        else if (x > mapRect.xMax - halfWidth)
        {
            x = mapRect.xMax - halfWidth;
        }

        float y = pos.y;
        if (mapRect.height <= halfHeight * 2)
        {
            y = mapRect.center.y;
        }
        else if (y < mapRect.yMin + halfHeight)
        {
            y = mapRect.yMin + halfHeight;
        }
        else if (y > mapRect.yMax - halfHeight)
        {
            y = mapRect.yMax - halfHeight;
        }

        trans.position = new Vector3(x, y, initPosition.z);
    }
}
