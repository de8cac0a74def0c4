/*
 * On Awake, insets this RectTransform 34 units from the bottom and 44 from the top if HasCutout is
 * true, which it never returns.
 */
using UnityEngine;
//CutoutMatching 刘海屏适配
public class CutoutMatching : MonoBehaviour
{

    private void Awake()
    {
        Match();
    }
    private void Match()
    {
        if (HasCutout())
        {
            RectTransform rect = transform as RectTransform;
            rect.offsetMin = new Vector2(0, 34);
            rect.offsetMax = new Vector2(0, -44);
        }

    }

    bool HasCutout()
    {
        return false;
    }
}
