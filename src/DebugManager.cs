using UnityEngine;

/// <summary>
/// Network and SDK log, written only while EnableLog is true.
/// </summary>
public class DebugManager
{
	public static bool EnableLog = true;

	public static void Log(string message)
	{
		if (EnableLog)
			Debug.Log(message);
	}
}
