// Stand-in for NGUI's renderer and camera, for the host: a text view of the screen (each active
// object under the roots, indented, with what its widgets show) and a click on an object by name.
using System.Text;
using UnityEngine;

public static class NGUIHost
{
	public static string ScreenText()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject root in EngineHost.Roots) Describe(root.transform, 0, text);
		return text.ToString();
	}

	static void Describe(Transform t, int indent, StringBuilder text)
	{
		if (!t.gameObject.activeSelf) return;
		text.Append(' ', indent * 2).Append(t.name);
		foreach (Component c in t.gameObject.components)
		{
			if (c is UIPanel panel) text.Append(" [panel depth " + panel.depth + " alpha " + panel.alpha + "]");
			if (c is UILabel label) text.Append(" [label \"" + label.text + "\" depth " + label.depth + "]");
			if (c is UISprite sprite) text.Append(" [sprite " + (sprite.atlas != null ? sprite.atlas.name : "-") + "/" + sprite.spriteName + " " + sprite.width + "x" + sprite.height + " depth " + sprite.depth + "]");
			if (c is UITexture texture) text.Append(" [texture " + (texture.mainTexture != null ? "loaded" : "-") + " " + texture.width + "x" + texture.height + " depth " + texture.depth + "]");
		}
		text.Append('\n');
		for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), indent + 1, text);
	}

	/// <summary>Clicks the active object of that name as NGUI's camera does: OnPress(true),
	/// OnPress(false), then OnClick. False when there is no such object.</summary>
	public static bool Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) return false;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		return true;
	}
}
