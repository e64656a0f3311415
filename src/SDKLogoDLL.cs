using System;
using UnityEngine;

/// <summary>
/// Hands over to the game code: adds the SDKLogo of the loaded work assembly, or of this program
/// where none was loaded.
/// </summary>
public class SDKLogoDLL : MonoBehaviour
{
	void Start()
	{
		Type logo = SceneData.assembly != null ? SceneData.assembly.GetType("SDKLogo") : typeof(SDKLogoDLL).Assembly.GetType("SDKLogo");
		if (logo == null)
		{
			Debug.LogError("SDKLogo not found");
			return;
		}
		gameObject.AddComponent(logo);
	}
}
