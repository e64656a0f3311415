/*
 * Lists the SDK platforms and reads a space-separated config text that sets the platform, package
 * flag, channel, market, version and channel ID. The text comes from the loading/sdkConfig
 * resource, or otherwise from any value already in ServerConfigC.SdkConfig. Platform, package flag
 * and channel ID are stored in SceneData through static properties. For the yijie platform the
 * channel ID is requested from the Android activity instead of being taken from the market number.
 */
using UnityEngine;
using System;



/// <summary>
/// CUR_PLATFORM is stored in SceneData as an int, so inserting or reordering members changes which
/// platform a stored number maps to.
/// </summary>
public enum SDKPlatformCType{
	local = 0,
	qihoo,
	antuan,
	xiaomi,
	ios,
    baidu,
    huawei,
    weibo,
    htc,
    quick,
    nearme,
    dangle,
    mini,
    dx,
    qq,
    wanpu,
    honor,
    VIVO,
    yijie,
    UC,
	dianyun,
	nqb,
	AnZhuo,
	marketPost,
	guanwang,//官网
	HM,
	JY,
    wangyi,
	duoku,
	appstore,
	Google,
	judian,
	luohuarepublish,//落花重生的官网发布
	shouqu,
	theone,
	tanwan,
	YSDK,
	dabaisha,
	jingqi,
	tianqi,
	xiao7,
	youxun,
	jiudu,
	huowu,
	leyou,
	aiqiyi,
	quick_overseas,


}
	public class SDKPlatformC {
		public static string version = null;
		public SDKPlatformC () {
		}
	public static SDKPlatformCType CUR_PLATFORM
	{
		set{
			SceneData.CUR_PLATFORM = (int)value;					
		}
		get{
			return (SDKPlatformCType)SceneData.CUR_PLATFORM;
		}
	}
    
		
		public static bool IsPackageAll{
			set{
				SceneData.isPackageAll = value;
			}
			get{
				return SceneData.isPackageAll;
			}
		}
		public static void Init () {
            TextAsset sdkConfig = Resources.Load<TextAsset>("loading/sdkConfig");
			if (sdkConfig != null&&!string.IsNullOrEmpty(sdkConfig.text))
			{
				ServerConfigC.SdkConfig=sdkConfig.text;
			}
			if(string.IsNullOrEmpty(ServerConfigC.SdkConfig))
			{
				NGUIDebug.Log("未读取到sdkConfig配置文件");
				return;
			}
			// The tokens are: package flag, platform name or "nosdk", channel, market number and
			// version. For example, "true xiaomi main 12 1.0" gives IsPackageAll true, platform
			// xiaomi, channel "main", market 12 and version "1.0". Platform parsing ignores case.
			string[] str =ServerConfigC.SdkConfig.Split(' ');
			IsPackageAll = bool.Parse(str[0]);
			// With "nosdk", the platform, channel, market and version are left as they were.
			if(!str[1].ToLower().Equals("nosdk")){
				CUR_PLATFORM=(SDKPlatformCType)Enum.Parse(typeof(SDKPlatformCType),str[1],true);
				if(str.Length>2){
					ServerConfigC.channel = str[2];
					ServerConfigC.market = int.Parse(str[3]);
					if(str.Length>4){
						version = str[4];
					}
				}
			}
		    // For non-yijie platforms the channel ID is the market number as text, so market 12
		    // gives "12".
		    if(CUR_PLATFORM !=SDKPlatformCType.yijie){
				ChannelID = ServerConfigC.market + string.Empty;
			}else{
				GetChannelID();
			}
			
			 DebugManager.Log ("SDKPlatformC.Init   ServerConfigC.channel: "+ServerConfigC.channel);
		}

    public static string ChannelID
    {
        set {
			SceneData._channelID = value;
		}
        get {
			return SceneData._channelID;
		}
    }
		    /// <summary>
        /// 获取渠道ID
        /// </summary>
        public static void GetChannelID()
        {
		  // Calls GetChannelID on the current Unity Android activity. This method does not set
		  // ChannelID itself.
		  using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var cur = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
           cur.Call("GetChannelID");
        }            
        }
	}
