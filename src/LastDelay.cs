/*
 * Each frame, pushes the public timeScale onto Unity's clock and scales the fixed physics step
 * with it.
 */
using UnityEngine;

public class LastDelay : MonoBehaviour
{
	public float timeScale = 1;
	public LastDelay()
	{
	}

	void Start () { }

	void Update()
	{
		Time.timeScale = timeScale;
		Time.fixedDeltaTime = 0.033f * Time.timeScale;
	}
}
