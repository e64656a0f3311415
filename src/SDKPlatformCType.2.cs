using System;
using UnityEngine;

/// <summary>
/// The values run 1 to 15 in sequence, not as powers of two, so combining them with bitwise OR
/// gives values that overlap other members.
/// </summary>
[Flags]
public enum SDKPlatformCType
{
    yijie = 1,
    uc = 2,
    tanwan = 3,
    YSDK = 4,
    dabaisha = 5,
    jingqi = 6,
    tianqi = 7,
    xiao7 = 8,
    youxun = 9,
    jiudu = 10,
    huowu = 11,
    huawei = 12,
    leyou = 13,
    aiqiyi = 14,
    quick_overseas = 15
}
