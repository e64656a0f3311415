/*
 * Maps numeric text keys to fixed Chinese UI strings through a switch. LoadingScreenC asks it for
 * "20001" and "20002" as progress captions.
 */
using System.Collections.Generic;

public class LangC
{
	private static Dictionary<string, int> _valueStateMap;

	public LangC()
	{
	}
	
	public static string getValue(string key)
	{
		switch(key)
		{
		case "10008":
			return "确定";
		case "10016":
			return "取消";
		case "105011":
			return "重连";
		case "20001":
			return "正在检查更新.....";
		case "20002":
			return "加载中.....";
		case "20003":
			return "温馨提示";
		case "20004":
			return "正在检查程序更新";
		case "20005":
			return "正在加载{0}%";
		case "20006":
			return "您的网络不给力，点击【重连】继续连接游戏";
		case "20007":
			return "您的网络不给力，点击【更新】继续更新游戏";
		case "20008":
			return "更新";
		case "20009":
			return "确定要退出游戏吗？";
		case "20010":
			return "确定退出";
		case "20011":
			return "取消退出";
		case "20012":
			return "正在更新程序{0}%";
		case "20013":
			return "正在下载通信协议{0}%";
		case "20014":
			return "正在下载程序{0}%";
		default:
			break;
		}
		
		// Unknown keys fall through to here and are returned unchanged, so a missing entry shows
		// the raw key; a null key returns null.
		return key;
	}
}
