using UnityEngine;

/// <summary>
/// Button skinned from StyleC's "Button" style. What is set before Start is kept and applied when
/// Start builds the background sprite and the label; after Start it is applied at once.
/// </summary>
public class ButtonC : MonoBehaviour
{
	private const string STYLE = "Button";

	public UIEventListener.VoidDelegate onClick;
	public UILabel label;
	private UISprite bg;
	private UIAtlas _atlas;
	private string _text = string.Empty;
	private int _w = 85;
	private int _h = 45;
	private int _fontSize = 18;
	private int _depth;

	void Start()
	{
		bg = UICreateC.createUISprite(gameObject, StyleC.getValue(STYLE, "upSkin"), 0, 0, null, _atlas);
		bg.name = "bg";
		label = UICreateC.createLabel(gameObject, _text, 0, 0);
		label.name = "label";
		label.pivot = UIWidget.Pivot.Center;
		label.alignment = NGUIText.Alignment.Center;
		// The collider on the button's own object takes the clicks for the whole button.
		gameObject.AddComponent<BoxCollider>();
		apply();
	}

	private void apply()
	{
		if (null == bg) return;
		if (null != _atlas) bg.atlas = _atlas;
		bg.SetDimensions(_w, _h);
		bg.depth = _depth;
		label.text = _text;
		label.fontSize = _fontSize;
		label.depth = _depth + 1;
		GetComponent<BoxCollider>().size = new Vector3(_w, _h, 0);
	}

	public UIAtlas atlas
	{
		get { return _atlas; }
		set { _atlas = value; apply(); }
	}

	public int FontSize
	{
		get { return _fontSize; }
		set { _fontSize = value; apply(); }
	}

	public void setText(string value)
	{
		_text = value;
		apply();
	}

	public void setSize(int w, int h)
	{
		_w = w;
		_h = h;
		apply();
	}

	public void setDepth(int d)
	{
		_depth = d;
		apply();
	}

	public void setLocation(float x, float y, float z)
	{
		transform.localPosition = new Vector3(x, y, z);
	}

	private void setSkin(string key)
	{
		if (null != bg) bg.spriteName = StyleC.getValue(STYLE, key);
	}

	void OnPress(bool pressed)
	{
		setSkin(pressed ? "downSkin" : "upSkin");
	}

	void OnHover(bool isOver)
	{
		setSkin(isOver ? "overSkin" : "upSkin");
	}

	void OnClick()
	{
		if (null != onClick) onClick(gameObject);
	}
}
