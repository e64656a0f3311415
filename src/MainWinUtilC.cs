/*
 * Computes a UI scale that fits a window of a given size into the screen while keeping its aspect
 * ratio, leaving margins when not full screen.
 */
using UnityEngine;

/// <summary>
/// 窗口比例工具，自动适应窗口尺寸
/// </summary>
public class MainWinUtilC
{
	private const int widthGap = 100;
	private const int heightGap = 86;
	public MainWinUtilC()
	{
	}

	/// <summary>
	/// 获取窗口适应屏幕的最大化适配的比例值
	/// </summary>
	/// <param name='winW'>
	/// 窗口宽度原始大小
	/// </param>
	/// <param name='winH'>
	/// 窗口高度原始大小
	/// </param>
	public static float calWinScale(int winW, int winH, bool isFullScreen, float screenW, float screenH)
	{
		float maxWidth = screenW - (isFullScreen ? 0 : widthGap);
		float maxHeight = screenH - (isFullScreen ? 0 : heightGap);

		float rateH = maxHeight / winH;
		float curWidth = rateH * winW;
		float curHeight = maxHeight;
		// Fits the height first, then shrinks if too wide. For example, 1136x640 on a full
		// 1024x768 screen gives 1.2, width 1363 > 1024, so the height becomes 577 and the rate
		// 0.90.
		if (curWidth > maxWidth)
		{
			float rateW = maxWidth / curWidth;
			curWidth = maxWidth;
			curHeight = curHeight * rateW;
		}

		float rate = curHeight / winH;
		return rate;
	}

	/// <summary>
	/// 根据默认设定值(1136*640)来计算窗口的适配比
	/// </summary>
	/// <returns>The win scale default.</returns>
	public static float calWinScaleDefault()
	{
		float scale = calWinScale(MapConfigC.DEFAULT_WIDTH, MapConfigC.DEFAULT_HEIGHT, true, Screen.width, Screen.height);
		// Below 1, the width alone decides. For example, 800x400 fits at 0.625, which is replaced
		// by 800/1136 ≈ 0.70 when the default is 1136 wide.
		if (scale < 1.0f)
		{
			return Screen.width / (float)MapConfigC.DEFAULT_WIDTH;
		}
		return scale;
	}
}
