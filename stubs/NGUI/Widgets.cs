// Stands in for NGUI's widgets, panel, button, toggle and scroll view: they hold their values; nothing renders.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	float m_Alpha = 1f;

	public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
}

public class UIWidget : UIRect
{
	int m_Depth, m_Width = 100, m_Height = 100;

	public int depth { get { return m_Depth; } set { m_Depth = value; } }
	public int width { get { return m_Width; } set { m_Width = value; } }
	public int height { get { return m_Height; } set { m_Height = value; } }

	// Only sprite widgets take a size from their picture.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string m_Text = "";
	Font m_Font;

	public string text { get { return m_Text; } set { m_Text = value; } }
	public Font trueTypeFont { get { return m_Font; } set { m_Font = value; } }
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	string m_SpriteName;

	public string spriteName { get { return m_SpriteName; } set { m_SpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	Sprite m_Sprite;

	public Sprite sprite2D { get { return m_Sprite; } set { m_Sprite = value; } }

	public override void MakePixelPerfect()
	{
		if (m_Sprite == null) return;
		width = m_Sprite.m_Width;
		height = m_Sprite.m_Height;
	}
}

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	string m_NormalSprite;

	public string normalSprite { get { return m_NormalSprite; } set { m_NormalSprite = value; } }
}

public class UIToggle : UIWidgetContainer
{
	bool m_Value;

	public bool value { get { return m_Value; } set { Set(value); } }

	// Nothing listens to the toggle's change here, so notify has no one to tell.
	public void Set(bool state, bool notify = true) { m_Value = state; }
}

// A text field: value holds what the player typed.
public class UIInput : MonoBehaviour
{
	string m_Value = "";

	public string value { get { return m_Value; } set { m_Value = value; } }
}

public class UIPanel : UIRect
{
	public int startingRenderQueue = 3000;
	int m_Depth;

	public int depth { get { return m_Depth; } set { m_Depth = value; } }
}

public class UIScrollView : MonoBehaviour
{
	Vector3 m_Start;

	void Awake() { m_Start = transform.localPosition; }

	// Scrolls back to where the view started.
	public void ResetPosition() { transform.localPosition = m_Start; }
}

// A recycling grid add-on; no cells are bound to data in this stand-in, so a refresh has nothing to redo.
public class UIReuseGrid : MonoBehaviour
{
	public void UpdateAllCellData() { }
}
