// Stand-in for the NGUI widgets that src/ builds: nothing is drawn, but every widget keeps what it
// is told, so that NGUIHost can show what the scripts put on the screen.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot = Pivot.Center;
	public int depth;
	public Color color = Color.white;
	public bool autoResizeBoxCollider;
	public int width { get; private set; } = 100;
	public int height { get; private set; } = 100;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
		BoxCollider box = GetComponent<BoxCollider>();
		if (autoResizeBoxCollider && box != null) box.size = new Vector3(w, h, 0);
	}

	/// <summary>
	/// Does nothing in this stub; NGUI's widget here rounds its position to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public enum AdvancedType { Invisible, Sliced, Tiled }

	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
	public AdvancedType topType = AdvancedType.Sliced;
	public Vector4 border;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>Takes the size of the sprite in its atlas.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (data != null) SetDimensions(data.width, data.height);
	}
}

public class UISlicedSprite : UISprite
{
	public UISlicedSprite() { type = Type.Sliced; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Shader shader;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Crispness { Never, OnDesktop, Always }

	public string text = string.Empty;
	public UIFont bitmapFont;
	public int fontSize = 16;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int spacingY;
	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

	/// <summary>A UIFont given here becomes the bitmap font.</summary>
	public Object ambigiousFont
	{
		get { return bitmapFont; }
		// A value that is not a UIFont, such as a Font, is dropped in this stub, while NGUI's
		// label takes a Font as its dynamic font. The getter likewise gives only the bitmap font.
		set { if (value is UIFont font) bitmapFont = font; }
	}
}

public class UIPanel : MonoBehaviour
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public int depth;
	public float alpha = 1;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;
	public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public class UISpriteData
{
	public string name;
	public int width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture;
	public Material spriteMaterial;

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
	public Texture texture;
	public Material material;
}

public class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public static class NGUIDebug
{
	public static void Log(params object[] objs) { Debug.Log(string.Join(", ", objs)); }
}

public static class NGUITools
{
	/// <summary>A new child object, on the parent's layer, named after the component it gets.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		// The object takes the full type name in this stub, so a UISprite child is named UISprite;
		// NGUI drops a leading UI and names it Sprite. The name matters to GameObject.Find and to
		// the screen text.
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	public static T AddWidget<T>(GameObject go, int depth = int.MaxValue) where T : UIWidget
	{
		T widget = AddChild<T>(go);
		// Left at its default, the depth stays int.MaxValue in this stub, while NGUI works out the
		// next free depth under the object.
		widget.depth = depth;
		return widget;
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		return go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
