/*
 * Static helpers for the game UI: absolute values, thousands-separated money strings,
 * percent-encoding of every UTF-8 byte, and cached lookups of scene GameObjects by name or path.
 * Each getter calls GameObject.Find only while its field compares equal to null, which in Unity
 * also covers destroyed objects, so after a scene change the next access searches again. A failed
 * Find leaves the field null, so the search repeats on every access until an active object with
 * that name exists. getMainPanelGo and getTaskTraceArrawGo are plain stored references that other
 * code sets.
 */
using System;
using System.Text;
using UnityEngine;

public class DataUtils
{
	private static GameObject _npcTalkGo = null;
	
	private static GameObject _mainUIGo;
	private static GameObject _bottomMiddleGo;
	private static GameObject _topLeftGo;
	private static GameObject _mapGo;
	private static GameObject _windowUIGo;
	private static GameObject _AnchorUIGo;
	private static GameObject _UIRootCamera;
	private static GameObject _UIRootGo;
	private static GameObject _MainCamera;
	private static GameObject _ThingGo;
	private static GameObject _SkillGo;
	private static GameObject _joyStickGo;
	private static GameObject _taskTrackGo;
	private static GameObject _topRightGo;
	private static GameObject _chatGo;
	private static GameObject _fubenAndTeamGo;
	private static GameObject _topCamera;
	private static GameObject _mainPanelGo;
	private static GameObject _taskTraceArrawGo;
	
	/// <summary>
	/// Example: -2.5 gives 2.5; zero comes back unchanged.
	/// </summary>
	public static float absFloat(float value) {
		return value > 0 ? value : - value;	
	}
	
	/// <summary>
	/// In the default unchecked context, int.MinValue cannot be negated and comes back unchanged.
	/// </summary>
	public static int absInt(int value) {
		return value > 0 ? value : - value;	
	}

    //千分位表示钱
    public static string ToMoneyForm(int money)
    {
        // Example: 1234567 gives "1,234,567" and -5000 gives "-5,000"; the group separator follows
        // the current culture.
        return string.Format("{0:#,0}", money);
    } 
	
	public static GameObject getNpcTalkGo{
		get{
			if(_npcTalkGo==null){
				_npcTalkGo=GameObject.Find("npcTalk");
			}
			return _npcTalkGo;
		}
	}
	
	public static GameObject getMainUIGo{
		get{
			if(_mainUIGo==null){
				_mainUIGo=GameObject.Find("mainUI");
			}
			return _mainUIGo;
		}
	}
	
	public static GameObject getBottomMiddleGo{
		get{
			if(_bottomMiddleGo==null){
				_bottomMiddleGo=GameObject.Find("bottomMiddle");
			}
			return _bottomMiddleGo;
		}
	}
	
	public static GameObject getTopLeftGo{
		get{
			if(_topLeftGo==null){
				_topLeftGo=GameObject.Find("topLeft");
			}
			return _topLeftGo;
		}
	}
	
	public static GameObject getMapGo{
		get{
			if(_mapGo==null){
				_mapGo=GameObject.Find("map");
			}
			return _mapGo;
		}
	}
	
	public static GameObject getWindowUIGo{
		get{
			if(_windowUIGo==null){
				_windowUIGo=GameObject.Find("window");
			}
			return _windowUIGo;
		}
	}
	
	public static GameObject getAnchorUIGo{
		get{
			if(_AnchorUIGo==null){
				_AnchorUIGo=GameObject.Find("Anchor");
			}
			return _AnchorUIGo;
		}
	}
	
	/// <summary>
	/// The slash path makes Find return the child named Camera under the UI Root (2D) object.
	/// </summary>
	public static GameObject getUIRootCamera{
		get{
			if(_UIRootCamera==null){
				_UIRootCamera=GameObject.Find("UI Root (2D)/Camera");
			}
			return _UIRootCamera;
		}
	}
	
	public static GameObject getUIRootGo{
		get{
			if(_UIRootGo==null){
				_UIRootGo=GameObject.Find("UI Root (2D)");
			}
			return _UIRootGo;
		}
	}
	
	public static GameObject getMainCamera{
		get{
			if (_MainCamera == null) {
				_MainCamera = GameObject.Find("Main Camera");
			}
			return _MainCamera;
		}
	}
	
	public static GameObject getThingGo{
		get{
			if(_ThingGo == null){
				_ThingGo = GameObject.Find("Thing");	
			}
			return _ThingGo;
		}
	}
	
	public static GameObject getSkillGo {
		get {
			if (_SkillGo == null) {
				_SkillGo = GameObject.Find("SkillIconPanel");
			}
			return _SkillGo;
		}
	}
	
	public static GameObject getJoyStickGo {
		get {
			if (_joyStickGo == null) {
				_joyStickGo = GameObject.Find("joystick_touch");
			}
			return _joyStickGo;
		}
	}
	
	public static GameObject getTaskTrackGo {
		get {
			if (_taskTrackGo == null) {
				_taskTrackGo = GameObject.Find("taskTrackingPanel");
			}
			return _taskTrackGo;
		}
	}
	
	public static GameObject getTopRightGo {
		get {
			if (_topRightGo == null) {
				_topRightGo = GameObject.Find("topRightPanel");
			}
			return _topRightGo;
		}
	}
	
	public static GameObject getChatGo {
		get {
			if (_chatGo == null) {
				_chatGo = GameObject.Find("chatwindow");
			}
			return _chatGo;
		}
	}
	
	public static GameObject getFubenAndTeamGo {
		get {
			if (_fubenAndTeamGo == null) {
				_fubenAndTeamGo = GameObject.Find("fubenAndTeamPanel");
			}
			return _fubenAndTeamGo;
		}
	}
	
	/// <summary>
	/// When no TopCamera object is found, the Anchor object is cached instead; because the field is
	/// then non-null, TopCamera is not searched for again while that object lives.
	/// </summary>
	public static GameObject TopCamera {
		get {
			if (_topCamera == null) {
				_topCamera = GameObject.Find("TopCamera");
			}
			if (_topCamera == null) {
				_topCamera = getAnchorUIGo;
			}
			return _topCamera;
		}
	}
	
	/// <summary>
	/// No lookup here: the value stays null until some code assigns it.
	/// </summary>
	public static GameObject getMainPanelGo {
		set {
			_mainPanelGo = value;
		}
		get {
			return _mainPanelGo;
		}
	}
	
	public static GameObject getTaskTraceArrawGo {
		set {
			_taskTraceArrawGo = value;
		}
		get {
			return _taskTraceArrawGo;
		}
	}
	
	/// <summary>
	/// encode
	/// </summary>
	public static string UrlEncode(string str)
	{
		StringBuilder strResult = new StringBuilder();
		byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str);
		for (int i = 0; i < byStr.Length; i++)
		{
			// Every byte becomes % plus two lowercase hex digits, letters and digits included,
			// e.g. "a b" gives "%61%20%62" and "é" gives "%c3%a9"; a null string throws in
			// GetBytes.
			strResult.Append("%" + Convert.ToString(byStr[i], 16).PadLeft(2, '0'));
		}
		
		return strResult.ToString();
	}
	
	public static float preClickTime = 0;
}
