// Stand-in for the game code that the work bundle carries: SDKLogoDLL hands over to it.
using UnityEngine;

public class SDKLogo : MonoBehaviour
{
	void Start()
	{
		Debug.Log("SDKLogo started, work " + typeof(SDKLogo).Assembly.GetName().Version);
	}
}
