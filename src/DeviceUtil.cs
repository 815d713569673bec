/*
 * Classifies the display by its height-to-width ratio and its height. Two helpers map that class,
 * and exact multiples of common sizes, to yes-or-no layout choices.
 */
using UnityEngine;

public class DeviceUtil
{

    /// <summary>
    /// 返回值说明
    /// 1334为大屏幕
    /// 1150为两个屏幕
    /// 960为小屏幕
    /// </summary>
    /// <returns></returns>
    public static ResolutionType ScreenType()
    {
        ResolutionType  screenScale = ResolutionType.Screen_Notscale;
        float Width = Screen.currentResolution.width;
        float Height = Screen.currentResolution.height;
        float scale = Height / Width;
        // Ratios under 1.34 use the Ipad/IphoneX split. For example 1536x2048 gives 1.333 with
        // height 2048, so Screen_Large_Ipad; 1080x1920 gives 1.78 with height 1920, so
        // Screen_Large.
        if (scale < 1.34)
        {
            if (Height > 1024)
            {
                screenScale = ResolutionType.Screen_Large_Ipad;
            }
            else if (Height <= 1024)
            {
                screenScale = ResolutionType.Screen_Large_IphoneX;
            }
        }
        else
        {
            if (Height > 1334)
            {
                screenScale = ResolutionType.Screen_Large;
            }
            else if (Height <= 1334)
            {
                screenScale = ResolutionType.Screen_Small;
            }
        }
        return screenScale;
    }
	
	public static bool UIResolutionType1136X640()
    {
        float Width = Screen.currentResolution.width;
        float Height = Screen.currentResolution.height;
        // Float remainders test for exact multiples, so 2272x1280 passes here, and multiples of
        // 1024x768 are rejected before the class check.
        if (Width % 1136 == 0 && Height % 640 == 0)
        {
            return true;
        }
        if (Width % 1024 == 0 && Height % 768 == 0)
        {
            return false;
        }
        ResolutionType resolution = ScreenType();
        if (resolution == ResolutionType.Screen_Large || resolution == ResolutionType.Screen_Small)
        {
            return true;
        }
        return false;
    }
	
	public static bool UIResolutionType768()
    {
        float Height = Screen.currentResolution.height;
        // Reuses the ScreenType class: the two Ipad classes count, and so does Screen_Notscale
        // when the height is at least 768.
        ResolutionType resolution = ScreenType();
        if (resolution == ResolutionType.Screen_Large_Ipad || resolution == ResolutionType.Screen_Small_Ipad)
        {
            return true;
        }
        if (resolution == ResolutionType.Screen_Notscale && Height >= 768)
        {
            return true;
        }
        return false;
    }
}
