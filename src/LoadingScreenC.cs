/*
 * Shows a full-screen loading overlay, kept as one static instance under the scene's Anchor
 * object. Awake reads the tip lines, and Start builds two panels holding a random background, a
 * rotating tip label and a LoadProgressBarC. show moves mainUI off screen and arms timers that
 * hold hiding back for a minimum time and force it after a maximum. hide then fades the panel out,
 * and dispose destroys the widgets so getInstance builds a new overlay.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class LoadingScreenC : MonoBehaviour {
	private int msgIndex;	
	private static LoadingScreenC instance;
	private UILabel tipsLabel;
	private BoxCollider panelCollider;
	static public bool isShow = false;
	private UIPanel txtContain;
	private UIPanel topContain;
	private UISprite transparentBg;
	public const int BEGIN_LOAD = 0;
	public const int ENTER_LOAD= 1;
	public const int CODE_UPDATE= 2;
	public const int LOGIN = 3;
	
	private LoadProgressBarC loadBar;
	
	private List<string> msgArr = new List<string>
	{
		"每完成一个章节任务，你将会得到一次飞跃！",
		"击杀世界Boss会产生疲劳值，合理选择要击杀的Boss，干掉他！",
		"完成日常活动可以获得海量的经验和材料，打开活动面板看看吧！",
		"挂机组队人数越多，挂机经验加成越高，脱机组队可以在设置中查看！",
		"击杀仙盟Boss可以掉落大量的橙装和红装，记得督促盟主按时开启挑战~",
		"收集星级装备锻造套装，激活套装属性，集齐全套还会触发超炫特效哦。",
		"千万不要错过每天的限时活动哦，海量经验和材料等你来拿。"
	};
	
	private int uiPanelDepth;
	
	private GameObject go;
	private string barStr = "";
	public float barValue = 0f;
	private bool isBarVisible;

	private void Awake()
	{
		// The tips file is read only if no tips were loaded yet. The built-in list stays in use
		// until the file arrives, and for good if loading fails.
		if (!isInitMsg || null == msgArr || msgArr.Count <= 0)
		{
			StartCoroutine("loadFirstLoading");
		}
	}

	private void Start()
	{
		txtContain = NGUITools.AddChild<UIPanel>(gameObject);
		txtContain.name = "mcContain";
		txtContain.transform.localPosition = Vector3.zero;
		txtContain.transform.localScale = Vector3.one;
		txtContain.depth = uiPanelDepth;
		txtContain.renderQueue = UIPanel.RenderQueue.StartAt;
		txtContain.startingRenderQueue = 3500;
		txtContain.transform.localPosition = Vector3.zero;

		topContain = NGUITools.AddChild<UIPanel>(txtContain.gameObject);
		topContain.name = "topContain";
		topContain.transform.localPosition = new Vector3(0, 0, -100);
		topContain.transform.localScale = Vector3.one;
		topContain.depth = uiPanelDepth + 10;
		topContain.renderQueue = (UIPanel.RenderQueue)101;
		topContain.startingRenderQueue = 3600;
		topContain.transform.localPosition = Vector3.zero;

		tipsLabel = UICreateC.createLabel(topContain.gameObject, "", 0, 0, 100, 30); 
		tipsLabel.pivot = UIWidget.Pivot.Center; 
		tipsLabel.alignment = NGUIText.Alignment.Center; 
		tipsLabel.effectStyle = UILabel.Effect.None;
		tipsLabel.color = new Color32(0x40, 0xFF, 0x41, 0xFF);
		tipsLabel.depth = 3;
		tipsLabel.fontSize = 20;
		tipsLabel.bitmapFont = MyUISettingsC.assetFont;

		bgs = UICreateC.createSimpleBgC(txtContain.gameObject, string.Empty, 0, 0, 1138,642, 0);
		bgs.loadOverFun = loadBgComplete;
		bgs.depth = 1;
		bgs.transform.localPosition = Vector3.zero;
		bgs.name = "bgs";

		// Integer Random.Range excludes the upper bound, so this picks loading1 to loading4.
		int rn = Random.Range(1, 5);
		bgs.Url = "loading/loading" + rn + ".jpg";

		if (MyUISettingsC.atlas != null)
		{

			transparentBg = UICreateC.createUISprite(txtContain.gameObject, "black_bg", 0, 0);
			transparentBg.name = "transparentBg";
			transparentBg.atlas = MyUISettingsC.atlas;
			transparentBg.type = UIBasicSprite.Type.Sliced;
			transparentBg.spriteName = "black_bg";
			transparentBg.pivot = UIWidget.Pivot.Center;
			transparentBg.color = Color.black;
			transparentBg.depth = -5;
			transparentBg.SetDimensions(MapConfigC.V_width + 4, MapConfigC.V_height + 4);
			transparentBg.transform.localPosition = Vector3.zero;
		}
		else 
		{
			backBg = UICreateC.createSimpleBgC(txtContain.gameObject, "win/blackImage.png", 0, 0, MapConfigC.V_width + 4, MapConfigC.V_height, 0);
			backBg.name = "backBg";
			backBg.pivot = UIWidget.Pivot.Center;
			backBg.type = UIBasicSprite.Type.Sliced;
			backBg.depth = -5;
		}

		// setPrgress may run before Start, so the bar takes its buffered caption, value and
		// visibility here.
		loadBar = UICreateC.create<LoadProgressBarC>(topContain.gameObject, 0,0,0);
		loadBar.name = "loadBar";
		loadBar.setDepth(uiPanelDepth + 3);
		loadBar.setText(barStr);
		loadBar.setValue((int)barValue);
		loadBar.gameObject.SetActive(isBarVisible);

		panelCollider = NGUITools.AddWidgetCollider(gameObject);
		panelCollider.center = Vector3.zero;
		// Sized at twice the virtual screen so touches anywhere hit the overlay.
		panelCollider.size = new Vector3(MapConfigC.V_width*2, MapConfigC.V_height*2, 0);

		// Same polling as LoadProgressBarC: InitBarBg retries every 0.01 s until the update atlas
		// is loaded.
		if (null == MyUISettingsC.atlasAutoUpdate)
		{
			InvokeRepeating("InitBarBg", 0.01f, 0.01f);
		}
		else
		{
			InitBarBg();
		}

		changePos();
		onFrame();
	}

	private SimpleBgC bgs;
	private UISprite barBg;
	private UISprite barBg2;
	private SimpleBgC backBg;
	private bool hasBg = false;

	private void InitBarBg()
	{
		if (null == MyUISettingsC.atlasAutoUpdate) return;

		if (IsInvoking("InitBarBg"))
			CancelInvoke("InitBarBg");
		if (null == barBg)
		{
			barBg = UICreateC.createUISprite(topContain.gameObject, "progressBar_di4", 0, 0, null, MyUISettingsC.atlasAutoUpdate);
			barBg.name = "barBg";
			barBg.pivot = UIWidget.Pivot.Bottom;
			barBg.depth = 2;
			barBg.SetDimensions(1138, 150);
		}
		if (null == barBg2)
		{
			barBg2 = UICreateC.createUISprite(topContain.gameObject, "progressBar_di4", 0, 0, null, MyUISettingsC.atlasAutoUpdate);
			barBg2.name = "barBg2";
			barBg2.pivot = UIWidget.Pivot.Top;
			barBg2.flip = UIBasicSprite.Flip.Vertically;
			barBg2.depth = 2;
			barBg2.SetDimensions(1138, 150);
		}
		// The top strip's bottom edge sits 48 below the upper screen edge, and the flipped bottom
		// strip's top edge sits at -V_height/2 + 83 (54 plus 29). With V_height 640, that is y 272
		// and -237.
		barBg.transform.localPosition = new Vector3(0, MapConfigC.V_height * 0.5f - 48, 0);
		barBg2.transform.localPosition = new Vector3(0, -MapConfigC.V_height * 0.5f + 54, 0) + new Vector3(0, -21 + 50, 0);
	}

	private void changePos()
	{
		if (null != tipsLabel)
			tipsLabel.transform.localPosition = new Vector3(0, -MapConfigC.V_height * 0.5f + 54, 0) +  new Vector3(0, 10 - 6);
		if (null != loadBar)
			loadBar.transform.localPosition = new Vector3(-568, -MapConfigC.V_height * 0.5f + 54, 0) +  new Vector3(0, -21);
	}

	void onFrame()
	{
		if (msgArr != null && msgArr.Count > 0)
		{
			msgIndex = Random.Range(0, msgArr.Count);
			if (tipsLabel != null)
				tipsLabel.text = msgArr[msgIndex];
		}
	}

	void loadBgComplete(string path)
	{

	}

	/// <summary>
	/// Lazily creates the overlay object under the GameObject named Anchor, which must exist. The
	/// overlay takes Anchor's layer and sits at z -500.
	/// </summary>
	public static LoadingScreenC getInstance()
	{
		if (instance == null)
		{
			GameObject target = new GameObject();
			instance = target.AddComponent<LoadingScreenC>();
			instance.go = target;
			instance.go.name = "LoadingScreenC";
			instance.go.transform.localScale = Vector3.one;
			GameObject anchor = GameObject.Find("Anchor");
			instance.go.layer = anchor.layer;
			instance.go.transform.parent = anchor.transform;
			instance.go.transform.localScale = Vector3.one;
			instance.go.transform.localRotation = Quaternion.identity;
			instance.go.transform.localPosition = new Vector3(0, 0, -500);
		}
		return instance;
	}
	
	public void setPrgress(string str, float value)
	{
		isBarVisible = true;
		barStr = str;
		// Values above 100 are clamped. They are also stored so that a bar built later in Start
		// shows them.
		if (value > 100)
		{
			value = 100;
		}
		barValue = value;
		if (loadBar)
		{
			loadBar.gameObject.SetActive(true);
			loadBar.setText(str);
			loadBar.setValue((int)value);
		}
	}
	
	public void show(int type = ENTER_LOAD, int pro = 100)
	{
		// While the overlay is shown, only BEGIN_LOAD calls get through, so they can restart it;
		// other types are ignored.
		if (isShow && type != BEGIN_LOAD) return;
		CancelInvoke("onFrame");
		// The tip changes every RAND_INIT_TIME seconds, and onFrame also runs now for an immediate
		// new tip.
		InvokeRepeating("onFrame", RAND_INIT_TIME, RAND_INIT_TIME);
		onFrame();
		SetIsHideMainUI(true);
		gameObject.SetActive(true);
		
		isShow = true;
		currentAlpha = 1f;
		_type = type;
		// BEGIN_LOAD uses caption 20001 and panel depth 0; every other type uses 20002 and depth
		// 50.
		if (type == BEGIN_LOAD)
		{
			uiPanelDepth = 0;
			setPrgress(LangC.getValue("20001"), pro);
		}
		else
		{
			uiPanelDepth = 50;
			setPrgress(LangC.getValue("20002"), pro);
		}
		
		if (txtContain != null)
		{
			txtContain.alpha = currentAlpha;
			txtContain.depth = topContain.depth = uiPanelDepth;
			if (loadBar != null)
			{
				loadBar.setDepth(uiPanelDepth + 100);
			}
		}
		
		// A new show resets the hide state and cancels any pending hide or fade from an earlier
		// one.
		canHide = false;
		isHideRequested = false;
		
		CancelInvoke("canHideFunc");
		CancelInvoke("hide");
		CancelInvoke("downAlpha");
		// BEGIN_LOAD and CODE_UPDATE stay until hide is called; other types hide themselves after
		// 13 s.
		if (type != BEGIN_LOAD && type != CODE_UPDATE)
		{
			Invoke("hide", MAXDELAY_TIME);
		}
		// hide calls in the first second are deferred, and canHideFunc runs them when it fires.
		Invoke("canHideFunc", MINDELAY_TIME);
		changePos();
	}
	
	private const float MAXDELAY_TIME = 13f;
	private const float MINDELAY_TIME = 1f;
	
	private bool canHide;
	private void canHideFunc()
	{
		CancelInvoke("canHideFunc");
		canHide = true;
		// A hide requested during the minimum window runs now; for example, a hide at 0.3 s takes
		// effect at 1 s.
		if (isHideRequested)
			hide();
	}
	
	private bool isHideRequested = false;
	public void hide()
	{
		// mainUI and the bar flag are restored even when the fade itself is deferred or the
		// overlay is already hidden.
		SetIsHideMainUI(false);
		isHideRequested = true;
		isBarVisible = false;
		if (!canHide || !isShow) return;

		isShow = false;
		CancelInvoke("hide");
		CancelInvoke("downAlpha");
		InvokeRepeating("downAlpha", 0.1f, 0.1f);
	}
	
	private int _type;
	private const float RAND_INIT_TIME = 3f;
	
	private float currentAlpha = 1f;
	void downAlpha()
	{
		// Alpha drops 0.2 per 0.1 s tick, so from 1 the panel is gone after about five ticks,
		// roughly half a second, and the object is then deactivated.
		currentAlpha -= 0.2f;
		if (currentAlpha <= 0)
		{
			gameObject.SetActive(false);
			currentAlpha = 0f;
			CancelInvoke("downAlpha");
		}
		txtContain.alpha = currentAlpha;
	}
	
	// 登陆界面不需要隐藏mainUI，故设此函数
	GameObject mainUI;
	Vector3 pos;
	void SetIsHideMainUI(bool isHide)
	{
		// Looks mainUI up by name until it is found, and remembers its position on the first find
		// so hide can restore it.
		if (null == mainUI)
		{
			mainUI = GameObject.Find("mainUI");
			if (mainUI != null)
			{
				pos = mainUI.transform.localPosition;
			}
		}
		if (mainUI != null)
		{
			if (isHide)
				mainUI.transform.localPosition = new Vector3(1500, 0, 0);
			else
				mainUI.transform.localPosition = pos;
		}
	}

	public static bool isChangeScene = false;

	/// <summary>
	/// 释放资源
	/// </summary>
	public void dispose()
	{
		// hide may defer or skip the fade, so the lines after it force the hidden state and cancel
		// every timer.
		hide();
		isShow = false;
		CancelInvoke("hide");
		CancelInvoke("downAlpha");
		CancelInvoke("onFrame");
		if (loadBar != null)
		{
			loadBar.dispose();
			GameObject.Destroy(loadBar.gameObject);
			loadBar = null;
		}
		if (transparentBg != null)
		{
			GameObject.Destroy(transparentBg.gameObject);
			transparentBg = null;
		}
		if (null != bgs) 
		{
			bgs.Unload();
			GameObject.Destroy(bgs.gameObject);
			bgs = null;
		}
		instance = null;
		GameObject.Destroy(gameObject);
		MyUISettingsC.ClearAll();
	}
	
	private void OnDestroy()
	{
		if (null != msgArr)
			msgArr.Clear();
		msgArr = null;
		isInitMsg = false;
		MyUISettingsC.ClearAll();
	}
	
	/// <summary>
	/// 从本地配置文件读取设定
	/// </summary>
	private IEnumerator loadFirstLoading()
	{
		string configFile = "/configs/firstLoading.data";
		string firstLoading = UrlManagerC.ResourcesRootPath(configFile) + configFile;
		// Local resources use the real root path if the file exists there, else the bundled copy.
		// Server resources use the first path as is.
		if (!UrlManagerC.serverRes)
		{
			if (File.Exists(firstLoading))
				firstLoading = UrlManagerC.GetRealResourcesRootPath(string.Empty, false) + configFile;
			else
				firstLoading = UrlManagerC.GetInlayFilePath("fs2Res" + configFile);
		}

		Debug.Log("firstLoading :" + firstLoading);
		WWW loadingWWW = new WWW(firstLoading);
		yield return loadingWWW;
		if (loadingWWW.isDone && loadingWWW.error == null)
		{
			Debug.Log("load loadingWWW ok");
			setMsgArr(loadingWWW.text);
		}
		else
		{
			Debug.Log("load loadingWWW error " + loadingWWW.error);
		}
		loadingWWW.Dispose();
		loadingWWW = null;
	}

	/// <summary>
	/// Static, and cleared when the screen is destroyed, so the next screen reads the tips again.
	/// </summary>
	static bool isInitMsg = false;
	public void setMsgArr(string msgs)
	{
		// Empty content is ignored, which keeps the current tips and leaves isInitMsg unset.
		if (string.IsNullOrEmpty(msgs)) return;

		isInitMsg = true;
		if (null == msgArr)
			msgArr = new List<string>();
		// One tip per line; empty lines are dropped.
		string[] arr = msgs.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		msgArr.Clear();
		msgArr.AddRange(arr);
		Debug.Log("msgArr count " + msgArr.Count);
	}
}
