/*
 * Acts as a static facade over connection and account settings. Every property except SdkConfig
 * reads and writes a matching SceneData field, so values set here are seen by any code that reads
 * SceneData directly, and the reverse. SdkConfig is the only value kept in this class.
 * initLocalTest fills every field with local test values and builds the server-list URL template
 * from center_server.
 */
using UnityEngine;

class ServerConfigC
{
    /// <summary>
    /// Holds the raw SDK config text that SDKPlatformC.Init parses. It is kept here rather than in
    /// SceneData.
    /// </summary>
    private static string sdkConfig;
    
    public ServerConfigC()
    {

    }
    public static void initLocalTest() 
	{
	   ServerConfigC.userID = "testuser";
	   
	   // center_server must be set before serverURL is built below, because the URL copies its
	   // current value.
	   ServerConfigC.center_server  = "center.game.example";
       ServerConfigC.cdn_server = "cdn.game.example";
	   
	  

		ServerConfigC.time  = "1234214";
		ServerConfigC.flag  = "hi"; 
	   ServerConfigC.ip  = "10.19.190.21";
	   ServerConfigC.isp  = 0;
	   ServerConfigC.sign  = "test";
	   ServerConfigC.paltform  = "test";
	   ServerConfigC.channel  = "fengshen";
	   ServerConfigC.market  = 0;
	   ServerConfigC.key = "YOUR_KEY";
			
	   // The string is built once, so later changes to center_server do not update serverURL. Its
	   // six slots, {0} to {5}, match the query parameters platform, channel, timestamp, openid,
	   // sign and flag in that order.
	   ServerConfigC.serverURL = "http://" + center_server + "/hhsy/center/api.php?r=serverlist&platform={0}&channel={1}&timestamp={2}&openid={3}&sign={4}&flag={5}";

		// An empty server id here means no server has been chosen yet.
		ServerConfigC.sId = string.Empty;
	
	}
	
		/// <summary>
		/// This property and those below keep no state of their own. Each get returns whatever
		/// SceneData holds at that moment.
		/// </summary>
		public static string sId
		{
				set
				{
						SceneData.sId = value;
				}
				get
				{
						return SceneData.sId;
				}
		}
		public static string serverURL
		{
				set
				{
						SceneData.serverURL = value;
				}
				get
				{
						return SceneData.serverURL;
				}
		}	

	
		public static string key
		{
				set
				{
						SceneData.key = value;
				}
				get
				{
						return SceneData.key;
				}
		}

		public static int market
		{
				set
				{
						SceneData.market = value;
				}
				get
				{
						return SceneData.market;
				}
		}
		public static string channel
		{
				set
				{
						SceneData.channel = value;
				}
				get
				{
						return SceneData.channel;
				}
		}

		/// <summary>
		/// The spelling "paltform" is the name of both this property and its SceneData field.
		/// </summary>
		public static string paltform
		{
				set
				{
						SceneData.paltform = value;
				}
				get
				{
						return SceneData.paltform;
				}
		}
	
		public static string sign
		{
				set
				{
						SceneData.sign = value;
				}
				get
				{
						return SceneData.sign;
				}
		}
	
		public static int isp
		{
				set
				{
						SceneData.isp = value;
				}
				get
				{
						return SceneData.isp;
				}
		}
	
		public static string ip
		{
				set
				{
						SceneData.ip = value;
				}
				get
				{
						return SceneData.ip;
				}
		}
	
	
		public static string flag
		{
				set
				{
						SceneData.flag = value;
				}
				get
				{
						return SceneData.flag;
				}
		}
	
		public static string time
		{
				set
				{
						SceneData.time = value;
				}
				get
				{
						return SceneData.time;
				}
		}

		public static int single_chatPort
		{
				set
				{
						SceneData.single_chatPort = value;
				}
				get
				{
						return SceneData.single_chatPort;
				}
		}
	
		public static int single_port
		{
				set
				{
						SceneData.single_port = value;
				}
				get
				{
						return SceneData.single_port;
				}
		}
	
		public static string  single_chatServer
		{
				set
				{
						SceneData.single_chatServer = value;
				}
				get
				{
						return SceneData.single_chatServer;
				}
		}
	
		public static string single_server
		{
				set
				{
						SceneData.single_server = value;
				}
				get
				{ 
						return SceneData.single_server;
				}
		}
		public static string cdn_server
		{
				set
				{
						SceneData.cdn_server = value;
				}
				get
				{
						return SceneData.cdn_server;
				}
		}
		

		
		public static string center_server
		{
				set
				{
						SceneData.center_server = value;
				}
				get
				{
						return SceneData.center_server;
				}
		}

		public static string userID
		{
				set
				{
						SceneData.userID = value;
				}
				get
				{
						return SceneData.userID;
				}
		}

        /// <summary>
        /// Unlike the other properties, this value lives in the private sdkConfig field.
        /// </summary>
        public static string SdkConfig
        {
            get { return ServerConfigC.sdkConfig; }
            set { ServerConfigC.sdkConfig = value; }
        }
}
