/*
 * On Start, takes the camera's orthographic size as the reference half-height and writes the
 * visible half-extents to Platform. Screens narrower than the design keep the design width: with a
 * 1280x720 design, refSize 3.6 and a 1024x768 screen, half-width is 6.4 and half-height and
 * orthographic size are 4.8. Wider screens keep 3.6 and widen: 2340x1080 gives half-width 7.8.
 */
using UnityEngine;
using UnityEngine.UI;
public class SceenMatchExtendMode : MonoBehaviour
{
    private Camera _camera;
    private float refSize;
    private float lastSceenWidth = -1f;
    private float lastSceenHeight = -1f;
    void Start()
    {

        _camera = GetComponent<Camera>();
        refSize = _camera.orthographicSize;
        Adjust();
    }

    private void Adjust()
    {

        if (lastSceenHeight == Screen.height && lastSceenWidth == Screen.width)
        {
            return;
        }
        lastSceenWidth = Screen.width;
        lastSceenHeight = Screen.height;

        float refAspectRatio = Platform.DesignHeight / Platform.DesignWidth;
        float aspectRatio = 1f * Screen.height / Screen.width;

        if (aspectRatio >= refAspectRatio)
        {   //更长几何意义上所有宽度为基准 1280*720 的屏幕宽
            Platform.HalfOfScreenWidth = refSize * Platform.DesignWidth / Platform.DesignHeight;
            Platform.HalfOfScreenHeight = Platform.HalfOfScreenWidth * Screen.height / Screen.width;
            _camera.orthographicSize = Platform.HalfOfScreenHeight;

        }
        else
        {
            Platform.HalfOfScreenHeight = refSize;
            Platform.HalfOfScreenWidth = Platform.HalfOfScreenHeight * Screen.width / Screen.height;
        }
    }

}
