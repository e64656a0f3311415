/*
 * Draws an NGUI progress bar once its sprite atlas is loaded. Start launches the atlas download
 * and polls createChildren, which builds the track, fill, a clipped tip bubble and a caption.
 * Text, depth and a progress effect given before then are held in pendingValues, _depth and tran.
 * setValue maps a percentage to the fill width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;

public class LoadProgressBarC : MonoBehaviour
{
	public UISlicedSprite bg;			// 进度条背景
	protected UISlicedSprite fg; 	// 进度条前景
	protected UISprite tipBg;		// 提示背景
	protected UILabel label;		// 提示文本
	int _max = 1136;
	Transform tran;

	private Dictionary<string, System.Object> pendingValues = new Dictionary<string, System.Object>();
	private UIPanel maskpl;
	void Start()
	{
		StartCoroutine("loadAtlas", "autoupdate");
		if (!pendingValues.ContainsKey("label"))
			pendingValues["label"] = string.Empty;


		if (null == MyUISettingsC.atlasAutoUpdate)
		{
			// Polls every 0.01 s; createChildren returns early until the atlas exists, then
			// cancels the polling itself.
			InvokeRepeating("createChildren", 0.01f, 0.01f);
		}
		else
		{
			createChildren();
		}
	}
	IEnumerator loadAtlas(string name)
	{
		string url = UrlManagerC.ResourcesRootPath(string.Empty) + "/uiatlas/" + UrlManagerC.getTypeByPlatForm(name);
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			url = UrlManagerC.GetServerFilePath("/uiatlas/" + UrlManagerC.getTypeByPlatForm(name));
		}
		else if (!File.Exists(url))
		{
			url = UrlManagerC.GetInlayFilePath("fs2Res/uiatlas/" + UrlManagerC.getTypeByPlatForm(name));
		}
		else if (File.Exists(url))
		{
            url = "file://" + url;
		}

		
		WWW download = new WWW(url);
		download.threadPriority = ThreadPriority.High;
		yield return download;
		if (download.error == null)
		{
			// If the atlas was set in the meantime, this bundle is just unloaded together with its
			// assets.
			if (null == MyUISettingsC.atlasAutoUpdate)
				MyUISettingsC.atlasAutoUpdate = UtilsC.ABLoad(download.assetBundle, "autoupdate", typeof(UIAtlas), true) as UIAtlas;
			else
				download.assetBundle.Unload(true);
		}
		else
		{
			// On error the coroutine restarts at once for as long as the atlas is still missing.
			if (null == MyUISettingsC.atlasAutoUpdate)
				StartCoroutine("loadAtlas", "autoupdate");
		}
		download.Dispose();
	}
	protected void createChildren()
	{
		if (null == MyUISettingsC.atlasAutoUpdate) return;
		
		CancelInvoke();
		GameObject go =  this.gameObject;
		bg = NGUITools.AddWidget<UISlicedSprite>(go);
		bg.name = "Background";
		bg.pivot = UIWidget.Pivot.Left;
		bg.atlas = MyUISettingsC.atlasAutoUpdate;
		bg.spriteName = "progressBar_bg4";
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = Vector3.one;
		bg.SetDimensions(_max , 13);

		fg = NGUITools.AddWidget<UISlicedSprite>(go);
		fg.name = "Foreground";
		fg.pivot = UIWidget.Pivot.Left;
		fg.atlas = MyUISettingsC.atlasAutoUpdate;
		fg.spriteName = "progressBar_fg4";
		fg.transform.localPosition = Vector3.zero;
		fg.transform.localScale = Vector3.one;
		fg.SetDimensions(_value, 6);
		
		

		GameObject container = UICreateC.createGameObject(go);
		maskpl = container.AddComponent<UIPanel>();
		maskpl.clipping = UIDrawCall.Clipping.SoftClip;
		// The clip box is centred at half the bar width and is as wide as the bar, so the tip
		// bubble is cut off at the bar's ends.
		maskpl.baseClipRegion = new Vector4(_max/2, 0, _max, 100);
		maskpl.clipSoftness = new Vector2(2, 2);
		maskpl.clipOffset = Vector2.zero;

		tipBg = UICreateC.createUISprite(container, "progressBar_tip4", 0, 0, null, MyUISettingsC.atlasAutoUpdate);
		tipBg.name = "tipBg";
		tipBg.pivot = UIWidget.Pivot.Right;
		tipBg.spriteName = "progressBar_tip4";
		tipBg.transform.localPosition = new Vector3(_value+60, 3, 0);
		tipBg.transform.localScale = Vector3.one;
		tipBg.SetDimensions(146, 45);
		tipBg.depth = 2;

		label = NGUITools.AddWidget<UILabel>(go);
		label.fontSize = 20;
		label.bitmapFont = MyUISettingsC.font;
		label.pivot = UIWidget.Pivot.Center;
		label.text = pendingValues["label"].ToString();
		label.transform.localScale = Vector3.one;
		label.transform.localPosition = new Vector3(_max/2, -19, -1);
		label.SetDimensions(_max, 40);
		label.color = new Color32(0xC1, 0xC0, 0xC0, 0xFF);
		label.fontSize = 18;

		if (label.bitmapFont == null)
			label.bitmapFont = MyUISettingsC.assetFont;

		// Applies a depth set before the widgets existed, and any progress effect stored by an
		// earlier AddProgressEffect call.
		setDepth(_depth);
		if (tran != null)
		{
			AddProgressEffect(tran);
		}
	}

	int _depth;
	public void setText(string value)
	{
		if (null != label)
			label.text = value;
		else 
			pendingValues["label"] = value;
	}

	public void setLocation(float x, float y)
	{
		this.gameObject.transform.localPosition = new Vector3(x, y, 0);
	}

	/// <summary>
	/// Stacks track, fill, tip and label at d to d+3. The clip panel instead goes one above the
	/// UIPanel on its grandparent, which must exist for the lookup to succeed.
	/// </summary>
	public void setDepth(int d)
	{
		_depth = d;
		if (null != bg) bg.depth = _depth;
		if (null != fg) fg.depth = _depth + 1;
		if (null != tipBg) tipBg.depth = _depth + 2;
		if (null != label) label.depth = _depth + 3;
		if (null != maskpl)
			maskpl.depth = maskpl.transform.parent.parent.GetComponent<UIPanel>().depth + 1;
	}

	int _value;
	public void setValue(int value)
	{
		// Converts percent to pixels, multiplying first so integer division keeps precision: 50
		// gives 1136*50/100 = 568. No clamping is done here.
		_value = _max * value / 100;
		// Unity's bool check is false until createChildren has run, so earlier calls only set
		// _value, which createChildren then uses for the fill width.
		if (fg)
		{
			fg.SetDimensions(_value, 5);
			tipBg.transform.localPosition = new Vector3(_value + 7, 1, 0);

		}
	}

	public void AddProgressEffect(Transform t)
	{
		tran = t;
		// Before the tip exists, the transform is only stored for createChildren. Once attached,
		// tran is cleared so it is not reparented again.
		if (tipBg != null)
		{

			tran.gameObject.SetActive(true);
			tran.parent = tipBg.transform;
			tran.localScale = Vector3.one;
			tran.localPosition = new Vector3(-35,10,-10);
			tran.localScale = Vector3.one;
			tran = null;
		}
	}

	public void dispose()
	{
		StopCoroutine("loadAtlas");
	}
}
