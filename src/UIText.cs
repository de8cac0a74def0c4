/*
 * Text companion that, in play mode only, replaces the placeholder font "MY" with the language
 * font and then applies the font size for the language, the fixed localText and a palette colour.
 * The colour comes from the TextColor enum through SyncColor. Setting ToggleOn switches between
 * color and toggleColor and re-applies at once. The public Color fields and matching rich-text tag
 * constants hold the same palette for code that builds strings.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面上的Text.
/// 提供本地同步、统一文本颜色、指定语言大小等功能.
/// </summary>
[DisallowMultipleComponent]
public class UIText : MonoBehaviour
{
	#region Mono Methods.
	void Awake()
	{
		// Outside play mode nothing is changed, so the Text keeps its authored font, size and
		// colour.
		if(!Application.isPlaying)
			return;

		text = GetComponent<Text>();
		// Only a font named exactly "MY" is swapped; any other font is kept.
		if(text.font != null && text.font.name == "MY")
		{
			text.font = Localize.GetLanguageFont();
		}
		// Applies font size, then text, then colour.
		Sync();
	}
	#endregion

	#region Private Methods.
	/// <summary>
	/// Channels are 0–1 floats matching the hex tags below, e.g. Green's 0.47058824 * 255 = 120 =
	/// 0x78, giving #007841 as in GREENSTRING.
	/// </summary>
	public static Color White = new Color(1, 1, 1);
	public static Color Black = new Color(0, 0, 0);
	public static Color Green = new Color(0, 0.47058824f, 0.25490198f);
	public static Color Yellow = new Color(0.81960785f, 0.68235296f, 0.043137256f);
	public static Color Orange = new Color(0.73333335f, 0.40784314f, 0.05490196f);
	public static Color Cyan = new Color(0.08235294f, 0.5764706f, 0.5411765f);
	public static Color Brown = new Color(0.24313726f, 0.14901961f, 0.09411765f);
	public static Color Tawny = new Color(0.24313726f, 0.19607843f, 0.11372549f);
	public static Color Taupe = new Color(0.32941177f, 0.31764707f, 0.25882354f);
	public static Color Navy = new Color(0.27450982f, 0.41960785f, 0.5019608f);
	public static Color Olive = new Color(0.22745098f, 0.32156864f, 0.11372549f);
	public static Color LightGold = new Color(1, 0.91764706f, 0.65882355f);
	public static Color Coffee = new Color(0.12156863f, 0.015686275f, 0.015686275f);
	public static Color GrassGreen = new Color(0.39607844f, 0.47843137f, 0.07058824f);
	public static Color StoneBlue = new Color(0.24705882f, 0.2901961f, 0.36862746f);
	public static Color Tangerine = new Color(0.827451f, 0.3254902f, 0.03137255f);
	public static Color MintGreen = new Color(0.53333336f, 0.9411765f, 0.8509804f);

	//针对于选项卡颜色
	static Color ColorToggleOff = new Color(0.85490197f, 0.7529412f, 0.6745098f);
	static Color ColorToggleOn = new Color(0.59607846f, 0.30980393f, 0.078431375f);
	static Color HeroOperBtn = new Color(0.5254902f, 0.4509804f, 0.3254902f);

	//黄名 #FCF0B7
	public static Color YellowName = new Color(0.9882353f,0.9411765f,0.7176471f);

	//后山蓝 #1F3A61
	public static Color HouShanLan = new Color(0.12156863f, 0.22745098f, 0.38039216f);
	//静态string形式，方便拼接
	public static string HOUSHANLAN = "<color=#1F3A61>";

	//蓝色，分辨率转换按钮
	public static Color Blue = new Color(0.08627451f, 0.50980395f, 0.6509804f);

	//棕金星
	public static Color Brownness = new Color(0.58431375f, 0.36862746f, 0.0627451f);
	#endregion

	#region Inspector Methods.

	/// <summary>
	/// To string.
	/// </summary>
	public const string WHITESTRING = "<color=#FFFFFF>{0}</color>";
	public const string WHITE = "<color=#FFFFFF>";

	public const string BLACKSTRING = "<color=#000000>{0}</color>";
	public const string BLACK = "<color=#000000>";

	public const string GREENSTRING = "<color=#007841>{0}</color>";
	public const string GREEN = "<color=#007841>";

	public const string YELLOWSTRING = "<color=#D1AE0B>{0}</color>";
	public const string YELLOW = "<color=#D1AE0B>";

	public const string ORANGESTRING = "<color=#BB680E>{0}</color>";
	public const string ORANGE = "<color=#BB680E>";

	public const string CYANSTRING = "<color=#15938A>{0}</color>";
	public const string CYAN = "<color=#15938A>";

	public const string BROWNSTRING = "<color=#3E2618>{0}</color>";
	public const string BROWN = "<color=#3E2618>";

	public const string TAWNYSTRING = "<color=#3E321D>{0}</color>";
	public const string TAWNY = "<color=#3E321D>";

	public const string TAUPESTRING = "<color=#545142>{0}</color>";
	public const string TAUPE = "<color=#545142>";

	public const string NAVYSTRING = "<color=#466B80>{0}</color>";
	public const string NAVY = "<color=#466B80>";

	public const string OLIVESTRING = "<color=#3A521D>{0}</color>";
	public const string OLIVE = "<color=#3A521D>";

	public const string LIGHTGOLDSTRING = "<color=#FFEAA8>{0}</color>";
	public const string LIGHTGOLD = "<color=#FFEAA8>";

	public const string COFFEESTRING = "<color=#1F0404>{0}</color>";
	public const string COFFEE = "<color=#1F0404>";

	public const string GRASSGREENSTRING = "<color=#657A12>{0}</color>";
	public const string GRASSGREEN = "<color=#657A12>";

	public const string STONEBLUESTRING = "<color=#3F4A5E>{0}</color>";
	public const string STONEBLUE = "<color=#3F4A5E>";

	public const string TANGERINESTRING = "<color=#D35308>{0}</color>";
	public const string TANGERINE = "<color=#D35308>";

	public const string MINTGREENSTRING = "<color=#88F0D9>{0}</color>";
	public const string MINTGREEN = "<color=#88F0D9>";

	public const string BLUESTRING = "<color=#1682A6>{0}</color>";
	public const string BLUE = "<color=#1682A6>";

	public const string BROWNNESSSTRING = "<color=#955E10>{0}</color>";
	public const string BROWNNESS = "<color=#955E10>";

	/// <summary>
	/// 当前文本颜色.
	/// </summary>
	[HideInInspector]
	public TextColor color;

	/// <summary>
	/// 当前文本颜色在被Toggle选中后的颜色.
	/// </summary>
	[HideInInspector]
	public TextColor toggleColor;

	/// <summary>
	/// Writing this field directly skips SyncColor; go through ToggleOn to refresh the colour.
	/// </summary>
	bool toggleOn;
	/// <summary>
	/// 如文本颜色在Toggle中时使用，属性赋值时会自动刷新颜色状态.
	/// </summary>
	public bool ToggleOn 
	{
		get
		{
			return toggleOn;
		}
		set 
		{
			// The colour is re-applied on every assignment, even when the value is unchanged.
			toggleOn = value;
			SyncColor();
		}
	}

	Text text;
	public bool DontChange;

	/// <summary>
	/// Written to the Text as-is when non-empty; it is not looked up anywhere.
	/// </summary>
	public string localText;
	/// <summary>
	/// A size of 0 means "keep the Text's current size" for that language group.
	/// </summary>
	public int cnFontSize;
	public int enFontSize;

	/// <summary>
	/// 根据当前TextColor属性返回相应的颜色.
	/// </summary>
	public void SyncColor()
	{
		// Text is fetched lazily because ToggleOn can call this before Awake, or in edit mode,
		// where Awake returns early.
		if(text == null)
			text = GetComponent<Text>();
		
		// toggleColor applies only while ToggleOn is true; otherwise color is used.
		TextColor textColor = ToggleOn ? toggleColor : color;
		Color expectedColor = default(Color);
		switch(textColor)
		{
		case TextColor.WHITE:
			expectedColor = UIText.White;
			break;
		case TextColor.BLACK:
			expectedColor = UIText.Black;
			break;
		case TextColor.GREEN:
			expectedColor = UIText.Green;
			break;
		case TextColor.YELLOW:
			expectedColor = UIText.Yellow;
			break;
		case TextColor.ORANGE:
			expectedColor = UIText.Orange;
			break;
		case TextColor.CYAN:
			expectedColor = UIText.Cyan;
			break;
		case TextColor.BROWN:
			expectedColor = UIText.Brown;
			break;
		case TextColor.TAWNY:
			expectedColor = UIText.Tawny;
			break;
		case TextColor.TAUPE:
			expectedColor = UIText.Taupe;
			break;
		case TextColor.NAVY:
			expectedColor = UIText.Navy;
			break;
		case TextColor.OLIVE:
			expectedColor = UIText.Olive;
			break;
		case TextColor.LIGHTGOLD:
			expectedColor = UIText.LightGold;
			break;
		case TextColor.COFFEE:
			expectedColor = UIText.Coffee;
			break;
		case TextColor.GRASSGREEN:
			expectedColor = UIText.GrassGreen;
			break;
		case TextColor.STONEBLUE:
			expectedColor = UIText.StoneBlue;
			break;
		case TextColor.TANGERINE:
			expectedColor = UIText.Tangerine;
			break;
		case TextColor.MINTGREEN:
			expectedColor = UIText.MintGreen;
			break;
		case TextColor.TOGGLEOFF:
			expectedColor = UIText.ColorToggleOff;
			break;
		case TextColor.TOGGLEON:
			expectedColor = UIText.ColorToggleOn;
			break;
		case TextColor.YELLOWNAME:
			expectedColor = UIText.YellowName;
			break;
		case TextColor.HOUSHANLAN:
			expectedColor = UIText.HouShanLan;
			break;
		case TextColor.BLUE:
			expectedColor = UIText.Blue;
			break;
		case TextColor.BROWNNESS:
			expectedColor = UIText.Brownness;
			break;
		case TextColor.HEROOPERBTN:
			expectedColor = UIText.HeroOperBtn;
			break;
		// Every enum member is matched above, so only an out-of-range value cast to TextColor
		// lands here and leaves the colour untouched.
		default:
			return;
		}

		text.color = expectedColor;
	}

	void Sync()
	{
		SyncFontSize();
		SyncLocalText();
		SyncColor();
	}

	void SyncLocalText()
	{
		if(text == null)
			text = GetComponent<Text>();
		// An empty localText keeps the authored text; the inequality check avoids reassigning an
		// identical string.
		if(!string.IsNullOrEmpty(localText))
		{
			string expectedText = localText;
			if(expectedText != text.text)
				text.text = expectedText;
		}
	}

	void SyncFontSize()
	{
		if(text == null)
			text = GetComponent<Text>();
		int expectedSize;
		// "cn" and "tw" share cnFontSize; any other language, including an unknown one, uses
		// enFontSize.
		if(Localize.Language == "cn" || Localize.Language == "tw")
		{
			expectedSize = cnFontSize;
		}
		else
		{
			expectedSize = enFontSize;
		}
		// Example: enFontSize 0 with language "en" leaves the size as authored, even if cnFontSize
		// is 24.
		if(expectedSize != 0 && text.fontSize != expectedSize)
			text.fontSize = expectedSize;
	}
	#endregion
}

/// <summary>
/// 文本颜色.
/// </summary>
[System.Serializable]
public enum TextColor
{
	/// <summary>
	/// Unity serializes color and toggleColor by their integer values, so inserting or reordering
	/// members shifts what existing objects show. Each EnumLabel becomes an Inspector header.
	/// </summary>
	[EnumLabel("White")]
	WHITE,
	[EnumLabel("Black")]
	BLACK,
	[EnumLabel("Green")]
	GREEN,
	[EnumLabel("Yellow")]
	YELLOW,
	[EnumLabel("Orange")]
	ORANGE,
	[EnumLabel("Cyan")]
	CYAN,
	[EnumLabel("Brown")]
	BROWN,
	[EnumLabel("Tawny")]
	TAWNY,
	[EnumLabel("Taupe")]
	TAUPE,
	[EnumLabel("Navy")]
	NAVY,
	[EnumLabel("Olive")]
	OLIVE,
	[EnumLabel("LightGold")]
	LIGHTGOLD,
	[EnumLabel("Coffee")]
	COFFEE,
	[EnumLabel("GrassGreen")]
	GRASSGREEN,
	[EnumLabel("StoneBlue")]
	STONEBLUE,
	[EnumLabel("Tangerine")]
	TANGERINE,
	[EnumLabel("MintGreen")]
	MINTGREEN,

	[EnumLabel("ToggleOff")]
	TOGGLEOFF,
	[EnumLabel("ToggleOn")]
	TOGGLEON,
	[EnumLabel("YellowName")]
	YELLOWNAME,
	[EnumLabel("HouShanLan")]
	HOUSHANLAN,
	[EnumLabel("Blue")]
	BLUE,
	[EnumLabel("BrownNess")]
	BROWNNESS,
	[EnumLabel("HeroOperBtn")]
	HEROOPERBTN
}
