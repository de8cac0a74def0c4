/*
 * Fills the Grounds container with copies of a Prefab child showing GroundSprite, stacked upward
 * with Reserve units of overlap, and gives each copy a MoveCtrl so the stack scrolls down in a
 * loop. Awake finds both children, and setting ScreenSize builds the tiles, so ScreenSize must be
 * set after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollManager : MonoBehaviour
{
    public Sprite GroundSprite;
    [Range(1, 10)]
    public int GroundMoveSpeed;
    public int Reserve;   //预留重叠部分

    private Vector2 screenSize;

    private RectTransform Grounds;

    private GameObject Prefab;

    public Vector2 ScreenSize
    {
        set
        {
            screenSize = value;
            CreateGrounds();
        }
    }

	void Awake ()
	{
	    Grounds = transform.Find("Grounds").GetComponent<RectTransform>();
	    Prefab = transform.Find("Prefab").gameObject;
	}


    private void CreateGrounds()
    {
        if (GroundSprite == null)
        {
            Debug.LogError("The sprite of ground can't be null");
            return;
        }

        Vector2 size = GroundSprite.rect.size;
        // Example: screen 720x1280 and sprite 360x400 give multi 2 and tiles of 720x800, then
        // prefabCount (int)1.6 + 1 = 2, plus 2 = 4.
        float multi = screenSize.x / size.x;     //横向铺满屏幕
        Vector2 actualSize = size * multi;
        int prefabCount = (int)(screenSize.y / actualSize.y) + 1;  //都是整数，存在精度丢失会导致实例化个数错误
        prefabCount += 2;                           //多一行。顶部会顶到空隙。如果不预留或者预留够了则可以头尾各减一行

        // With the numbers above and Reserve 20, the length is 3 * 780 + 800 = 3140; MoveCtrl
        // lifts each tile by this much when the tile leaves the bottom.
        float length = (prefabCount - 1) * (actualSize.y - Reserve) + actualSize.y;

        for (int i = 0; i < prefabCount; i++)
        {
            GameObject go = Instantiate(Prefab);
            go.name = (i + 1).ToString();
            go.SetActive(true);
            go.GetComponent<Image>().sprite = GroundSprite;
            go.GetComponent<RectTransform>().sizeDelta = actualSize;
            go.transform.SetParent(Grounds, false);

            MoveCtrl moveCtrl = go.AddComponent<MoveCtrl>();
            moveCtrl.MoveSpeed = GroundMoveSpeed;
            moveCtrl.InitPos = new Vector3(0, i * (actualSize.y - Reserve), 0);
            moveCtrl.OurLength = length;
        }
    }
}
