/*
 * Sets up how the NGUI UI root scales to the current screen and stores the resulting virtual scene
 * size in static fields that other code reads. updateScreen uses the first root it finds among
 * three names. It picks fixed-height or fixed-width fitting by aspect ratio, then derives
 * scaleRatio, V_width, V_height and isNormalWin. InitResolution records the device resolution
 * once.
 */
using UnityEngine;

public class MapConfigC
{
    public const int DEFAULT_WIDTH = 1136;//画布宽度
    public const int DEFAULT_HEIGHT = 640;//画布高度
    public static int V_width = DEFAULT_WIDTH;//实际场景的宽
    public static int V_height = DEFAULT_HEIGHT;//实际场景的高 
    public static bool isNormalWin = true;//当前屏幕是否适合右上角显示
    public static float scaleRatio = 1;//当前场景与设计场景的比率

    public static int __originResolutionW;
    public static int __originResolutionH;

    /// <summary>
    /// 根据当前屏幕宽度设置整个屏幕适配
    /// </summary>
    public static void updateScreen()
    {
        //查找节点
        GameObject goUiRoot = null;
        // Names are tried in this order and the first one found wins. If none exists, or the root
        // has no UIRoot, every static field keeps its previous value.
        string[] arrRootName = { "UI Root (2D)", "CodeUpdate", "AutoUpdate" };
        for (int t = 0; t < arrRootName.Length; t++)
        {
            goUiRoot = GameObject.Find(arrRootName[t]);
            if (goUiRoot != null)
            {
                break;
            }
        }
        if (goUiRoot == null)
        {
            return;
        }

        UIRoot m_uiroot = goUiRoot.GetComponent<UIRoot>();
        if (m_uiroot == null)
        {
            return;
        }

        // Example: 1920x1080 gives a rate of about 1.778, so the height is fixed: scaleRatio =
        // 1080/640 = 1.6875, V_width = (int)1137.8 = 1137 and V_height = 640. A 2048x1536 screen
        // gives 1.333, so the width is fixed: scaleRatio = 2048/1136, which is about 1.803, and
        // the height becomes about 852.
        float rate = (float)Screen.width / Screen.height;
        //为了适应ipad2，ipad4
        if (rate >= 1.77f)
        {//宽比高大很多
            m_uiroot.scalingStyle = UIRoot.Scaling.Flexible;
            m_uiroot.manualHeight = DEFAULT_HEIGHT;
            m_uiroot.minimumHeight = DEFAULT_HEIGHT;
            m_uiroot.maximumHeight = DEFAULT_HEIGHT;
            scaleRatio = Screen.height * 1f / DEFAULT_HEIGHT;
        }
        else
        {
            m_uiroot.scalingStyle = UIRoot.Scaling.Flexible;
            scaleRatio = Screen.width * 1f / DEFAULT_WIDTH;
            int height = (int)(Screen.height / scaleRatio);
            m_uiroot.manualHeight = height;
            m_uiroot.minimumHeight = height;
            m_uiroot.maximumHeight = height;
        }

        V_width = (int)(Screen.width / scaleRatio);
        V_height = (int)(Screen.height / scaleRatio);
        // The int casts above truncate float division, so a height-fitted screen can land one unit
        // off 640.
        isNormalWin = Mathf.Abs(V_height - DEFAULT_HEIGHT) <= 1;//高度可能会有非常小的误差

        Debug.Log(Time.time + "   w:" + V_width + "        h:" + V_height + "    textRate" + rate.ToString("f3") + "    Screen.width:" + Screen.width + "    " + Screen.height + "   isNormalWin:" + isNormalWin);
    }


    /// <summary>
    /// 在语言选择面板调用这个方法,因为这个地方只会有一次机会
    /// </summary>
    public static void InitResolution()
    {
        // Zero in both fields means not yet recorded, so only the first call captures the
        // resolution and later calls leave it unchanged.
        if (__originResolutionW == 0 && __originResolutionH == 0)
        {
            __originResolutionW = Screen.currentResolution.width;
            __originResolutionH = Screen.currentResolution.height;
        }
    }
}
