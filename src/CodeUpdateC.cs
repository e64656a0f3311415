/*
 * Loads the game's code at startup. It first reads the SDK config and a font, sets the server
 * hosts, reads a per-channel resource path list and loads the auto-update atlas, then calls Next.
 * On Android and the Windows editor it compares three versions: the packaged one (second line of
 * unPackageVersion.txt), the server one (third line of version_android.txt) and the local one
 * (codeVersion.txt). When the server is newer than both, it downloads the message_protobuf and
 * work bundles, records the highest version, and loads each bundle's TextAsset as an assembly into
 * SceneData before adding SDKLogoDLL. Each step is a named coroutine that holds its request in a
 * WWW field, and Update polls those fields against the timeout constants, sharing loadFileTime and
 * the per-step retry counters with the coroutines' own error branches. Other platforms, or
 * UrlManagerC.serverRes, go straight to SDKLogoDLL.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 自动检测服务器及本地是否有需要更新的代码
/// </summary>
public class CodeUpdateC : MonoBehaviour
{
	long dllServerVersion;//服务端dll.version版本
	long dllLocalVersion;//本地dll.version版本
	long dllLocalInlayVersion;//本地包资源dll版本
	
	/// <summary>
	/// Seconds, measured from loadFileTime in Update; a request still pending past its limit is
	/// disposed and then retried or abandoned.
	/// </summary>
	public const float INLAY_VERSION_TIMEOUT = 2.5f;
	public const float SERVER_VERSION_TIMEOUT = 2;
	public const float LOCAL_VERSION_TIMEOUT = 3;
	public const float DLL_TIMEOUT = 60;
	public const float LOCAL_DLL_TIMEOUT = 6;
	
	private const string MESSAGE_PROTOBUF = "message_protobuf.unity3d";
    private const string WORK = "work.unity3d";
	// 添加交换数据文件路径
	private const string RES_PATH = "/res_path.txt";
	private string resPathData;

	string dll_local_url = string.Empty;
	string serverVersionPath = string.Empty;
	string localVersionFile = string.Empty;
	string packageUrl = string.Empty;
	/// <summary>
	/// Retry budgets per step, decremented both by the coroutine error branches and by the Update
	/// timeouts; reStart restores exactly these starting values.
	/// </summary>
	int loadInlayVersionMaxCount = 5;
	int loadLocalDllMaxcount = 5;
	int loadServerVersionMaxCount = 8;
	int loadLocalVersionMaxCount = 5;
	int loadDllMaxCount = 5;
	string currentFileName = string.Empty;

	void Awake ()
	{
		// Default channel name, which ReceiveChannelID replaces when the platform sends channel
		// data.
		ServerConfigC.channel = "fengshen";	
		MapConfigC.updateScreen();
	}
		
	IEnumerator Start ()
	{
		//加载渠道文件
		var sdkconfigPath = UrlManagerC.GetInlayFilePath("sdkConfig.txt");
		WWW www = new WWW(sdkconfigPath);
		yield return www;
		// A failed config load leaves SdkConfig as it was, and SDK init still runs.
		if(www.isDone && www.error == null)
		{
			ServerConfigC.SdkConfig = www.text;
		}
		SDKPlatformC.Init();
		
		//加载字体
		if (null == MyUISettingsC.assetFont) {
			string url = UrlManagerC.GetInlayFilePath(UrlManagerC.getTypeByPlatForm("fs2Res/uiatlas/heiti_font"));	
			//加载字体
			WWW fontWWW = new WWW(url);
			yield return fontWWW;
			// The font is loaded only once; Unload(false) frees the bundle but keeps the loaded
			// UIFont usable.
			if (fontWWW.isDone && fontWWW.error == null && null != fontWWW.assetBundle) {
				Debug.Log("load asset_font ok");
				MyUISettingsC.assetFont = UtilsC.ABLoad(fontWWW.assetBundle, "heiti_font", typeof(UIFont), false) as UIFont;
				fontWWW.assetBundle.Unload(false);
			}else {
				Debug.Log("load asset_font error " + fontWWW.error);
			}
			fontWWW.Dispose();
			fontWWW = null;
		}

		//设置服务端IP
		SceneData.center_server = "center.game.example";
		SceneData.cdn_server = "cdn.game.example/share/client";
		
		//设置默认不打印网络日志
		DebugManager.EnableLog = false;
		
		
		
		//加载服务器文件
		string txtUrl = UrlManagerC.GetServerFilePath( RES_PATH) + UrlManagerC.getNewTime();
		www = new WWW(txtUrl);
		yield return www;
		if (www.isDone && www.error == null)
		{
			resPathData = www.text;
			
			// GetResPath needs the channel ID; if it has not arrived yet, resPathData is kept so
			// ReceiveChannelID can apply it later.
			if(SDKPlatformC.ChannelID != null)
			{
				GetResPath();
			}
		}
		//加载自动更新UI
		StartCoroutine(loadAtlas("autoupdate"));
	}
	
	IEnumerator loadAtlas(string name) {
		string url = UrlManagerC.ResourcesRootPath(string.Empty) + "/uiatlas/" + UrlManagerC.getTypeByPlatForm(name);
		if (!File.Exists(url)) {
			url = UrlManagerC.GetInlayFilePath("fs2Res/uiatlas/" + UrlManagerC.getTypeByPlatForm(name));
		} else  if(File.Exists(url)) {
			url = "file://" + url;
		}
		WWW download = new WWW(url);
		download.threadPriority = ThreadPriority.High;
		yield return download;
		if ( download.error == null && download.isDone) {
		// Only the first atlas is kept; when one already exists the new bundle is unloaded
		// together with its assets.
		if (null == MyUISettingsC.atlasAutoUpdate) {
			MyUISettingsC.atlasAutoUpdate = UtilsC.ABLoad(download.assetBundle, name, typeof(UIAtlas), true) as UIAtlas;
			}else {
				download.assetBundle.Unload(true);
			}
		} else {
			Debug.LogError("加载 name error: " + download.error);
		}
		download.Dispose();
		Next();
	}
	
	/// <summary>
	/// 接收渠道数据
	/// </summary>
	/// <param name="channelInfo">Channel info.</param>
	public void ReceiveChannelID(string channelInfo)
	{
		// Expects at least two space-separated tokens, channel name then numeric ID, e.g. "abc 12"
		// gives channel abc, ChannelID "12" and market 12; fewer tokens throw an index error and a
		// non-numeric ID makes int.Parse throw.
		string[] splitStr = channelInfo.Split(new char[]{' '});
		SDKPlatformC.ChannelID = splitStr[1];
		ServerConfigC.channel = splitStr[0];
		ServerConfigC.market = int.Parse(SDKPlatformC.ChannelID);
		DebugManager.Log("ReceiveChannelID  , ChannelID: " + SDKPlatformC.ChannelID + 
		                 " , channelInfo: " + ServerConfigC.channel + ", market:" + ServerConfigC.market);
		
		// If res_path.txt was already read, the matching path is applied now and Next runs again
		// so its URLs use the new server root.
		if(resPathData != null)
		{
			GetResPath();
			Next();
		}
	}
	
	/// <summary>
	/// Each line is channelId,resPath or channelId,resPath,version. A two-field match sets the
	/// server root only while none is set; a three-field match sets it when its version equals
	/// SDKPlatformC.version; resPath "0" never sets it. Example: ChannelID 12, version 1.2, line
	/// "12,cdn2,1.2" sets serverRootPath to "/cdn2".
	/// </summary>
	private void GetResPath()
	{
		string[] datas = resPathData.Split(new char[]{'\n'});
		
		for(int i = 0; i < datas.Length; i++)
		{
			if(datas[i] != null)
			{
				// data[0] : channelId , data[1] : resPath , data[2] : version
				string[] data = datas[i].Split(new char[]{','});	
				if (data.Length == 2 || data.Length == 3)
				{
					if(SDKPlatformC.ChannelID == data[0])
					{
						if ((data.Length == 2 ? string.IsNullOrEmpty(UrlManagerC.serverRootPath) : data[2] == SDKPlatformC.version) && data[1] != "0")
						{							
							UrlManagerC.serverRootPath = "/" + data[1];																					
						}
					}
					else
						continue;
				}
			}
		}
	}
	
	/// <summary>
	/// CancelInvoke before Invoke keeps repeated Next calls from queuing more than one delayLoad.
	/// </summary>
	void Next(){
		if(UrlManagerC.serverRes){
			gotoAutoUpdate();
			return;
		}
		if (Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.WindowsEditor) {
			dll_local_url = UrlManagerC.ResourcesRootPath(string.Empty) + "/";
			localVersionFile = UrlManagerC.ResourcesRootPath(string.Empty) + "/codeVersion.txt";
			packageUrl = UrlManagerC.GetInlayFilePath("unPackageVersion.txt");
			serverVersionPath = UrlManagerC.GetServerFilePath("/version_android.txt");
			Debug.Log(serverVersionPath);
			LoadingScreenC.getInstance().show(LoadingScreenC.CODE_UPDATE,100);
			LoadingScreenC.getInstance().setPrgress(LangC.getValue("20004"),0);
			
			// The folder must exist before saveVersion and the downloads write files into it.
			if(!Directory.Exists(UrlManagerC.ResourcesRootPath(string.Empty))) {
				Directory.CreateDirectory(UrlManagerC.ResourcesRootPath(string.Empty));
			}
			CancelInvoke("delayLoad");
			Invoke("delayLoad",0.3f);
			} else {
				gotoAutoUpdate();
				}
	}

	public void ClickQuitGame(){
		Application.Quit();
	}

	public void ClickDoNothing(){
	}
			
	void delayLoad(){
		StartCoroutine("loadInlayVersion");
	}
	
	void loadServerVersion(){
		StartCoroutine("loadServerVersionScript");
	}

	/// <summary>
	/// Parses the value after '=' on the second line as the packaged version, e.g. "dll=120" gives
	/// 120, then checks the server. A one-line file goes straight to loading the bundles; a second
	/// line without '=' goes no further.
	/// </summary>
	IEnumerator loadInlayVersion(){
		Debug.Log("loadInlayVersion");
		loadFileTime = Time.realtimeSinceStartup;		
		loadInlayVersionWww = new WWW(packageUrl);
		loadInlayVersionWww.threadPriority = ThreadPriority.High;
		
		yield return loadInlayVersionWww;
		if(loadInlayVersionWww.isDone && loadInlayVersionWww.error == null){
			string[] result = loadInlayVersionWww.text.Split('\n');
			// Nulling the field before parsing stops Update's timeout check from acting on a
			// finished request.
			loadInlayVersionWww.Dispose();
			loadInlayVersionWww = null;
			string versionString = string.Empty;
			if(result.Length>1){
				versionString = result[1];
				int equal = versionString.IndexOf("=");
				if(equal >= 0){			
					dllLocalInlayVersion = long.Parse(versionString.Substring(equal + 1));
					loadServerVersion();
				}
			}else{
				gotoNextScene();				
			}
		}else if(loadInlayVersionWww != null && loadInlayVersionWww.error != null){
			loadInlayVersionWww = null;
			loadInlayVersionMaxCount --;
			if(loadInlayVersionMaxCount <= 0){
				gotoNextScene();
			}else{
				StartCoroutine("loadInlayVersion");
			}
		}
	}

	/// <summary>
	/// Closes the loading screen and hands control to SDKLogoDLL on the same GameObject.
	/// </summary>
	void gotoAutoUpdate(){
		Debug.Log("autoupdate");
		LoadingScreenC.getInstance().dispose();
		gameObject.AddComponent(typeof(SDKLogoDLL));
	}

	void gotoNextScene(){
		StartCoroutine("loadLocalDll", MESSAGE_PROTOBUF);
	}


	/// <summary>
	/// The resource folder is used only when the recorded local version is newer than the packaged
	/// one and both bundles exist there; otherwise the packaged fs2Res copies load.
	/// message_protobuf loads first and chains work, which then schedules gotoAutoUpdate after 0.5
	/// s.
	/// </summary>
	IEnumerator loadLocalDll(string fileName){
		if(dllLocalVersion > dllLocalInlayVersion){
			dll_local_url = UrlManagerC.ResourcesRootPath(string.Empty) + "/";
			if(File.Exists(dll_local_url + MESSAGE_PROTOBUF) && File.Exists(dll_local_url + WORK)) {
				dll_local_url = "file://" + UrlManagerC.ResourcesRootPath(string.Empty) + "/";
			}else {
				dll_local_url = UrlManagerC.GetInlayFilePath("fs2Res/");
			}
		}else{
			dll_local_url = UrlManagerC.GetInlayFilePath("fs2Res/");
		}
		Debug.Log("loadLocalDll=" + dll_local_url + fileName);
		loadFileTime = Time.realtimeSinceStartup;
		currentFileName = fileName;
		localDllWww = new WWW(dll_local_url + fileName);
		localDllWww.threadPriority = ThreadPriority.High;
		yield return localDllWww;
		if(localDllWww.isDone && localDllWww.error == null){
			TextAsset dlls = localDllWww.assetBundle.LoadAsset(fileName.Replace(".unity3d", string.Empty), typeof(TextAsset)) as TextAsset;
			if(fileName == MESSAGE_PROTOBUF){
	
				SceneData.protoBuff3 = System.Reflection.Assembly.Load(dlls.bytes);
				// Resetting the budget gives the work bundle its own five attempts.
				loadLocalDllMaxcount = 5;
				StopCoroutine("loadLocalDll");
				
				loadFileTime = Time.realtimeSinceStartup;
				localDllWww.assetBundle.Unload(false);
				localDllWww.Dispose();
				localDllWww = null;
				StartCoroutine("loadLocalDll", WORK);
				LoadingScreenC.getInstance().setPrgress(string.Format(LangC.getValue("20005"),75), 75);
			}else if(fileName == WORK){
				SceneData.assembly = System.Reflection.Assembly.Load(dlls.bytes);
				localDllWww.assetBundle.Unload(false);
				localDllWww.Dispose();
				localDllWww = null;
				LoadingScreenC.getInstance().setPrgress(string.Format(LangC.getValue("20005"),100), 100);
				Invoke("gotoAutoUpdate", 0.5f);
			}
		}else if(localDllWww != null && localDllWww.error != null){
			localDllWww = null;
			loadLocalDllMaxcount --;
			if(loadLocalDllMaxcount <= 0){
				reStart();
			}else{
				StopCoroutine("loadLocalDll");
				StartCoroutine("loadLocalDll", fileName);
			}
		}
	}

    /// <summary>
    /// Restores every retry budget and reruns the chain from delayLoad after 0.5 s.
    /// </summary>
    private void reStart()
    {
        dll_local_url = UrlManagerC.ResourcesRootPath(string.Empty) + "/";
        loadLocalDllMaxcount = 5;
        loadInlayVersionMaxCount = 5;
        loadServerVersionMaxCount = 8;
        loadDllMaxCount = 5;
        loadLocalVersionMaxCount = 5;
        Invoke("delayLoad", 0.5f);
    }

	/// <summary>
	/// Splits the third line on '=' and parses the second part, e.g. "dll=130" gives 130; a shorter
	/// file or a line without '=' leaves dllServerVersion at its current value (0 at first) and
	/// continues. After eight failures the counter resets and a dialog offers a retry through
	/// loadServerVersion.
	/// </summary>
	IEnumerator loadServerVersionScript(){
		Debug.Log("loadServerVersionScript");
		loadFileTime = Time.realtimeSinceStartup;
		loadServerVersionWww = new WWW(serverVersionPath + UrlManagerC.getNewTime());
		loadServerVersionWww.threadPriority = ThreadPriority.High;
		
		yield return loadServerVersionWww;
		if(loadServerVersionWww.isDone && loadServerVersionWww.error == null){
			string[] result = loadServerVersionWww.text.Split('\n');
			loadServerVersionWww.Dispose();
			loadServerVersionWww = null;
			
			if(result.Length > 2){
				//ser version
				string versionString = result[2];
				result = versionString.Split('=');
				
				if(result.Length >= 2){
					dllServerVersion = long.Parse(result[1]);
				}
				loadLocalDllVersion();
			}
			else{
				loadLocalDllVersion();	
			}
		}else if(loadServerVersionWww != null && loadServerVersionWww.error != null){
			loadServerVersionWww = null;
			loadServerVersionMaxCount --;
			if(loadServerVersionMaxCount <= 0){
				loadServerVersionMaxCount = 8;
				StopCoroutine("loadServerVersionScript");
				TipDialogC.Show(LangC.getValue("20006"), new VoidCallback(loadServerVersion), null, LangC.getValue("105011"), "Cancel");
			}else{
				StopCoroutine("loadServerVersionScript");
				StartCoroutine("loadServerVersionScript");
			}
		}
	}

	/// <summary>
	/// Without codeVersion.txt only the packaged and server versions are compared; with it,
	/// loadDllScript reads the local version first and checkVersion decides.
	/// </summary>
	void loadLocalDllVersion(){
		Debug.Log("loadLocalDllVersion");
		if(File.Exists(localVersionFile)){
			StartCoroutine("loadDllScript");
		}else{
			if(dllLocalInlayVersion < dllServerVersion){	//从服务器加载dll，然后加载
				loadDllBegin = true;
				currentFileName = MESSAGE_PROTOBUF;
				toLoadServerDll();
			}else{ // reset version in this file
				saveVersion();				
				gotoNextScene();
			}		
		}
	}

	/// <summary>
	/// Writes the largest of the server, local and packaged versions, e.g. 130, 0 and 120 writes
	/// 130; FileMode.Create truncates an existing file, so both branches overwrite it.
	/// </summary>
	void saveVersion(){
		
		FileStream fs;
		if(!File.Exists(localVersionFile)){
			fs = new FileStream(localVersionFile, FileMode.Create);
		}else{
			fs = new FileStream(localVersionFile, FileMode.Create, FileAccess.Write);
		}
		
		StreamWriter sw = new StreamWriter(fs);
		long maxVersion = dllServerVersion >= dllLocalVersion ? dllServerVersion : dllLocalVersion;
		maxVersion = maxVersion >= dllLocalInlayVersion ? maxVersion : dllLocalInlayVersion;
		sw.Write(maxVersion);		
		sw.Close();
		fs.Close();
	}
		
	/// <summary>
	/// The file must hold only a number; long.Parse throws otherwise. After five read failures the
	/// bundles load without a local version.
	/// </summary>
	IEnumerator loadDllScript(){
		Debug.Log("loadDllScript");
		loadFileTime = Time.realtimeSinceStartup;
		dllLocalVersionWww = new WWW("file://" + localVersionFile);
		dllLocalVersionWww.threadPriority = ThreadPriority.High;

		yield return dllLocalVersionWww;
		if(dllLocalVersionWww.isDone && dllLocalVersionWww.error == null){
			dllLocalVersion = long.Parse(dllLocalVersionWww.text);
			dllLocalVersionWww = null;
			checkVersion();
		}else if(dllLocalVersionWww != null && dllLocalVersionWww.error != null){
			dllLocalVersionWww = null;
			loadLocalVersionMaxCount --;
			if(loadLocalVersionMaxCount <= 0){
				gotoNextScene();
			}else{
				StopCoroutine("loadDllScript");
				StartCoroutine("loadDllScript");
			}
		}
	}

	/// <summary>
	/// Downloads only when the server is newer than both local copies, e.g. local 125, packaged
	/// 120, server 130 downloads; server 125 does not.
	/// </summary>
	void checkVersion(){
		if(dllLocalVersion < dllServerVersion && dllLocalInlayVersion < dllServerVersion){
			loadDllBegin = true;
			currentFileName = MESSAGE_PROTOBUF;
			toLoadServerDll();
			}else{ // 直接进入游戏
			saveVersion();			
			gotoNextScene();
		}
	} 

	/// <summary>
	/// Starts from currentFileName, so a retry dialog resumes with the bundle that failed.
	/// </summary>
	void toLoadServerDll(){
		StartCoroutine("loadServerDllToLocalScript", currentFileName);
	}

	IEnumerator loadServerDllToLocalScript(string fileName){
		
		Debug.Log("loadServerDllToLocalScript:" + fileName);
		loadFileTime = Time.realtimeSinceStartup;
		currentFileName = fileName;
		// The server version is appended as the query string, so each version uses a different
		// URL.
		dllwww = new WWW(UrlManagerC.GetServerFilePath("/" + fileName) + "?" + dllServerVersion);
		dllwww.threadPriority = ThreadPriority.High;
		
		yield return dllwww;
		if(dllwww.isDone && dllwww.error == null && dllwww.bytes.Length>0){
			dll_local_url = UrlManagerC.ResourcesRootPath(string.Empty) + "/";
			if(File.Exists(dll_local_url + fileName)){
				File.Delete(dll_local_url + fileName);
			}
			dll_local_url = dll_local_url.Replace("file://", string.Empty);
			File.WriteAllBytes(dll_local_url + fileName, dllwww.bytes);
			dllwww.Dispose();
			dllwww = null;
			// loadServerFileIndex drives Update: 3 after message_protobuf, 4 after work, when
			// Update saves the version and loads the bundles.
			if(fileName == MESSAGE_PROTOBUF){
				loadDllMaxCount = 5;
				StopCoroutine("loadServerDllToLocalScript");
			
				loadFileTime = Time.realtimeSinceStartup;
				loadServerFileIndex = 3;
				StartCoroutine("loadServerDllToLocalScript", WORK);
			}else if(fileName == WORK){
				loadServerFileIndex = 4;
			}
		}else if(dllwww != null && dllwww.error != null){
			loadDllMaxCount --;
			if(loadDllMaxCount <= 0){
				loadDllMaxCount = 5;
				StopCoroutine("loadServerDllToLocalScript");
				TipDialogC.Show(LangC.getValue("20007"), new VoidCallback(toLoadServerDll), null, LangC.getValue("20008"), "Cancel");
			}else{
				StopCoroutine("loadServerDllToLocalScript");
				StartCoroutine("loadServerDllToLocalScript", fileName);
			}			
		}
	}
	
	/// <summary>
	/// Escape shows a confirmation dialog whose confirm callback quits and whose other callback
	/// does nothing.
	/// </summary>
	void FixedUpdate(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			TipDialogC.Show(LangC.getValue("20009"), new VoidCallback(ClickQuitGame), 
			new VoidCallback(ClickDoNothing), LangC.getValue("20010"), LangC.getValue("20011"));
		}
	}

	WWW loadInlayVersionWww;
	/// <summary>
	/// Start time of the current request, shared by all steps; each coroutine resets it before its
	/// request and Update compares it with that step's timeout.
	/// </summary>
	float loadFileTime;
	WWW localDllWww;
	WWW loadServerVersionWww;
	WWW dllLocalVersionWww;
	int loadServerFileIndex;
	/// <summary>
	/// Set when a server download begins; Update then reports progress and finishes the download
	/// step.
	/// </summary>
	bool loadDllBegin = false;
	WWW dllwww;
	int currentValue = 0;
	int tempMsgValue = 0;
	/// <summary>
	/// A non-null WWW field marks a request in flight; on timeout the request is disposed and its
	/// coroutine stopped, then either restarted or the step's fallback taken, mirroring the
	/// coroutine error branches.
	/// </summary>
	void Update(){
		if(loadDllBegin){
			// Example: index 3 gives (int)(3 / 4f * 100) = 75.
			currentValue = (int)((float)loadServerFileIndex / 4 * 100);
			LoadingScreenC.getInstance().setPrgress(string.Format(LangC.getValue("20012"),currentValue), currentValue);
			if(loadServerFileIndex >= 4){
				// A server version of 0, meaning none was parsed, is not copied, so loadLocalDll's
				// comparison keeps the local version read earlier.
				if(dllServerVersion != 0){
					dllLocalVersion = dllServerVersion;
				}
				loadDllBegin = false;
				saveVersion();
				gotoNextScene();
				return;
			}else if(dllwww != null){
				if(currentFileName == MESSAGE_PROTOBUF){
					tempMsgValue = (int)(dllwww.progress * 100);
					LoadingScreenC.getInstance().setPrgress(string.Format(LangC.getValue("20013"),tempMsgValue), tempMsgValue);
				}else if(currentFileName == WORK){
					tempMsgValue = (int)(dllwww.progress * 100);
					LoadingScreenC.getInstance().setPrgress(string.Format(LangC.getValue("20014"),tempMsgValue), tempMsgValue);
				}
				// Checked only while a download is in flight, using the 60-second limit.
				if(Time.realtimeSinceStartup - loadFileTime > DLL_TIMEOUT && loadServerFileIndex < 4){
					Debug.Log("load DLL error:" + loadServerFileIndex);
					loadDllMaxCount --;
					if(loadDllMaxCount <= 0){
						dllwww.Dispose();
						dllwww = null;
						loadDllMaxCount = 5;
						StopCoroutine("loadServerDllToLocalScript");
						TipDialogC.Show(LangC.getValue("20007"), new VoidCallback(toLoadServerDll), null, LangC.getValue("20008"), "Cancel");
					}else{
						dllwww.Dispose();
						dllwww = null;
						StopCoroutine("loadServerDllToLocalScript");
						StartCoroutine("loadServerDllToLocalScript", currentFileName);
					}
				}
			}
		}
		
		if(loadInlayVersionWww != null){
			if(Time.realtimeSinceStartup - loadFileTime > INLAY_VERSION_TIMEOUT){
				Debug.Log("load inlay version error!");
				loadInlayVersionMaxCount --;
				loadInlayVersionWww.Dispose();
				loadInlayVersionWww = null;
				StopCoroutine("loadInlayVersion");
				// Once the budget runs out, the bundles load with no packaged version known.
				if(loadInlayVersionMaxCount <= 0){
					gotoNextScene();
				}else{
					StartCoroutine("loadInlayVersion");
				}
			}
		}
		
		if(loadServerVersionWww != null){
			if(Time.realtimeSinceStartup - loadFileTime > SERVER_VERSION_TIMEOUT){
				Debug.Log ("load server version error!");
				loadServerVersionMaxCount --;
				// As in the coroutine error branch, exhaustion resets the counter to 8 and offers
				// a retry dialog.
				if(loadServerVersionMaxCount <= 0){
					loadServerVersionWww.Dispose();
					loadServerVersionWww = null;
					loadServerVersionMaxCount = 8;
					StopCoroutine("loadServerVersionScript");
					TipDialogC.Show(LangC.getValue("20006"), new VoidCallback(loadServerVersion), null, LangC.getValue("105011"), "Cancel");
					}else{
					loadServerVersionWww.Dispose();
					loadServerVersionWww = null;
					StopCoroutine("loadServerVersionScript");
					StartCoroutine("loadServerVersionScript");
				}
			}
		}
		
		if(dllLocalVersionWww != null){
			if(Time.realtimeSinceStartup - loadFileTime > LOCAL_VERSION_TIMEOUT){
				Debug.Log ("load local version error!");
				loadLocalVersionMaxCount --;
				dllLocalVersionWww.Dispose();
				dllLocalVersionWww = null;
				StopCoroutine("loadDllScript");
				// With the budget spent, loading proceeds without a local version.
				if(loadLocalVersionMaxCount <= 0){
					gotoNextScene();
				}else{
					StartCoroutine("loadDllScript");
				}
			}
		}
		
		if(localDllWww != null){
			if(Time.realtimeSinceStartup - loadFileTime > LOCAL_DLL_TIMEOUT){
				Debug.Log ("load local dll error:" + currentFileName);
				loadLocalDllMaxcount --;
				localDllWww.Dispose();
                localDllWww = null;
				StopCoroutine("loadLocalDll");
				// Repeated local bundle timeouts restart the whole version check.
				if(loadLocalDllMaxcount <= 0){
					reStart();
				}else{
					StartCoroutine("loadLocalDll", currentFileName);
				}
			}
		}		
	}
	
	void OnDestroy () { 
		MyUISettingsC.ClearAll();
	}
}
