/*
 * Builds and runs a single modal tip dialog in NGUI, with a message, one or two buttons and an
 * optional close icon. Show tears down any open dialog, creates a new component under the "Anchor"
 * object and stores the text, labels and callbacks on it. Start runs later and reads those fields
 * to lay out the widgets. The static instance, type and style fields are shared by all callers.
 * Because destory resets style to 0 and Show calls destory, style must be set to 1 after Show and
 * before Start runs.
 */
using UnityEngine;

public class TipDialogC : MonoBehaviour {	
	public const int WIN_UPDATE_RESOURCE_BG = 1;      //资源更新界面
	public const int WIN_UPDATE_RESOURCE    = 2;      //资源更新界面   

    private const	int			DIALOG_W		= 480;
    private const	int			DIALOG_H		= 250;
	
	/// <summary>
	/// Only one dialog exists at a time; Show replaces it and destory clears it.
	/// </summary>
	private static TipDialogC						instance = null;
	private UISprite								dialogBg= null;
	private UILabel									tipLbl	= null;
	private ButtonC									btn1	= null;	
	private ButtonC									btn2	= null;	
	private VoidCallback							btnCallBack1;
	private VoidCallback							btnCallBack2;
	private string									dialogTip;
	private	string									btnLabel1;
	private string									btnLabel2;
	/// <summary>
	/// Set by Show to 2 when a second callback is given, otherwise 1; Start decides whether btn2 is
	/// created.
	/// </summary>
	private int										btnNum;
	//0为普通模式,1为更新
	public static int type = 0;	
	//关闭按钮
	private UISprite btnClose = null;	

    //0为普通两个按钮模式,1为只有确定一个按钮
    public static int style = 0;
 
	public const	int				TOP_EFFECT_READERQ		= 3500;
	void Start(){
		name = "TipDialog";
		UIPanel 	panel				= gameObject.AddComponent<UIPanel>();
		// The high depth and a render queue starting at 3510 (3500 + 10) draw the dialog above
		// other panels and effects.
		panel.depth						= 1500; 
		panel.renderQueue				= UIPanel.RenderQueue.StartAt;
		panel.startingRenderQueue		= TOP_EFFECT_READERQ + 10;
		BoxCollider  collider			  = gameObject.AddComponent<BoxCollider>();
		// Sized in screen pixels so clicks over the whole screen land on the dialog object rather
		// than on the UI beneath it.
		collider.size					  = new Vector3(Screen.width,Screen.height,1);

		//dialog背景
		dialogBg	= UICreateC.createUISprite(gameObject,"win3bg",0,0,null,MyUISettingsC.atlasAutoUpdate);
		dialogBg.SetDimensions(DIALOG_W,DIALOG_H);
		dialogBg.depth = 0;
        //文本底泡
        UISprite tipBg = UICreateC.createUISprite(gameObject, "defaultBaseboard2", 0, 10, null, MyUISettingsC.atlasAutoUpdate);
        tipBg.SetDimensions(430, 98);

        //文本title背景
        UISprite titleBg = UICreateC.createUISprite(gameObject, "titleBg3", 0, 88, null, MyUISettingsC.atlasAutoUpdate);
        titleBg.SetDimensions(238, 34);
        titleBg.depth = 1;

        UILabel title = UICreateC.createNormalLabel(titleBg.gameObject, LangC.getValue("20003"), 0, 0, 100, 30,20);
        title.pivot = UIWidget.Pivot.Center;
        title.fontSize = 24;
        title.depth = 2;
        title.transform.localPosition = new Vector3(0, -1, 0);
        if (title.bitmapFont == null)
            title.ambigiousFont = MyUISettingsC.assetFont;
      
		
		// dialogTip is already set here, because Unity runs Start after Show has returned.
		tipLbl	= UICreateC.createLabel(gameObject,dialogTip,0,0);
		tipLbl.pivot = UIWidget.Pivot.Top;
		tipLbl.SetDimensions(420,DIALOG_H);
		tipLbl.overflowMethod = UILabel.Overflow.ResizeHeight;
		tipLbl.fontSize = 26;				
		tipLbl.spacingY = 5;		
		tipLbl.transform.localPosition = new Vector3(0,50,0);
		tipLbl.depth = 1;

		if(tipLbl.bitmapFont == null) tipLbl.ambigiousFont = MyUISettingsC.assetFont;

        // With two buttons, btn1 sits at x = -100 and btn2 at x = 100; a single button is centred
        // at x = 0.
        int edgeS = btnNum == 2 ? -100 : 0;
        btn1 = UICreateC.createButton(gameObject, btnLabel1, 0, 0, 85, 45, 18);
		btn1.name = "Button1";
        btn1.transform.localPosition = new Vector3(edgeS, -80, 0);
		btn1.setDepth(2);
		btn1.FontSize	= 20;
        
        btn1.onClick = OnButtonClick;
		btn1.atlas = MyUISettingsC.atlasAutoUpdate;
		btn1.setSize(135,45);
		
		if(btnNum == 2){
			btn2 = UICreateC.createButton(gameObject, btnLabel2, 0, 0, 85, 45, 18);
			btn2.onClick = OnButtonClick;
			btn2.name = "Button2";
			btn2.setDepth(2);
			btn2.FontSize = 20;
			btn2.transform.localPosition = new Vector3(-edgeS, -80, 0);			
            btn2.atlas = MyUISettingsC.atlasAutoUpdate;
            btn2.setSize(135, 45);
		}

        //如果是style为1的话只保存 “确定” 一个按钮
        if (style==1) {
            tipLbl.transform.localPosition = new Vector3(0, 80, 0);
            // At (240, 125), half of the 480 by 250 background, the icon sits in the top-right
            // corner. Its object is named "close", so OnButtonClick only destroys the dialog and
            // calls no callback.
            btnClose = UICreateC.createUISprite(gameObject, "close_press", 240, 125, OnButtonClick, MyUISettingsC.atlasAutoUpdate);
            btnClose.gameObject.name = "close";
            btnClose.depth = 2;
            // In this style the buttons are stacked: btn1 at y = -10, btn2 below it at y = -80,
            // both widened to 200.
            btn1.setLocation(0, -10,-10);
            btn1.setSize(200, 45);
            if (btn2 != null) {
                btn2.setLocation(0, -80, -10);
                btn2.setSize(200, 45);
            }
          
        }
		// Button labels may not exist yet during Start, so setFont polls every 0.1 s.
		InvokeRepeating("setFont",0.1f,0.1f);	
		
	}
	
	void setFont(){
		if(btn1 != null && btn1.label != null){
			if(btn1.label.bitmapFont == null)btn1.label.ambigiousFont = MyUISettingsC.assetFont;
			// Polling stops once btn1's label has been handled. btn2 gets its font only if its
			// label is ready on that same tick or an earlier one.
			CancelInvoke("setFont");
		}
		if(btn2 != null && btn2.label != null && btn2.label.bitmapFont == null){
			btn2.label.ambigiousFont = MyUISettingsC.assetFont;
		}
	}

	/// <summary>
	/// Matches on the object names set in Start, and destroys the dialog on any click, even when
	/// the callback is null; before the callback, so that it may open another dialog.
	/// </summary>
	private void OnButtonClick(GameObject go) {	
		destory();
		switch(go.name) { 
		case "Button1":
			if(null != btnCallBack1) {
				btnCallBack1();
			}
			break;
		case "Button2":
			if(null != btnCallBack2) {
				btnCallBack2();
			}
			break;
		default:
			break;
		}
	}
	
	public static void Show(string tip, VoidCallback btnCallBack1, VoidCallback btnCallBack2 = null, string btnLbl1 = "Sure", string btnLbl2 = "Cancel", int btnNum = 0, int t = 0) {
 
		// Only the default English labels are swapped for localized text; any other label passes
		// through unchanged.
		if (btnLbl1 == "Sure") btnLbl1 = LangC.getValue("10008");
		if(btnLbl2 == "Cancel")btnLbl2 = LangC.getValue("10016");
		destory();
		instance = UICreateC.create<TipDialogC>(GameObject.Find("Anchor"), 0,0);
		instance.gameObject.transform.localPosition = new Vector3(0, 0, -300);
		instance.dialogTip			= tip;		
		instance.btnLabel1			= btnLbl1;	
		instance.btnLabel2			= btnLbl2;	
		instance.btnCallBack1		= btnCallBack1;
		instance.btnCallBack2		= btnCallBack2;		
		type = t;
		// The btnNum argument is overwritten here, so the button count follows btnCallBack2 alone.
		btnNum = btnCallBack2 != null ? 2 : 1;
		instance.btnNum = btnNum;
	}
	 
	
	public static bool IsOpen() {
		return instance != null;
	}
	/// <summary>
	/// Destroy is deferred to the end of the frame, but instance is cleared at once, so IsOpen
	/// returns false straight away.
	/// </summary>
	public static void destory() {
        style = 0;
		if(null != instance) {
			Destroy(instance.gameObject);
            instance = null;
		}
	}
}
