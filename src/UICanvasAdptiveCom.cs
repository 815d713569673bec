/*
 * Sets the main camera's orthographic size once at Start by matching the exact screen resolution.
 * Each listed resolution either leaves the camera as it is or assigns 5.2, 6.0 or 6.3, and any
 * resolution missing from the list also leaves it unchanged. The CanvasScaler and camera cached in
 * Awake play no part in this sizing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面自定义适应
/// 2020 03 27
/// 公共UIcanvas适配 （右边跳出按钮）与相机大小适配
/// </summary>
public class UICanvasAdptiveCom : MonoBehaviour {
    CanvasScaler scaler;
    Camera mainCamera;

    void Awake()
    {
        scaler = transform.GetComponent<CanvasScaler>();
        mainCamera = Camera.main;
    }

    // Use this for initialization
    void Start () {
        ResetScaler();
    }

    /// <summary>
    /// Only exact width and height pairs in pixels match, so a device reporting 1080x2340 or a
    /// landscape 1920x1080 gets no change.
    /// </summary>
    void ResetScaler()
    {
        // 720 * 1280
        if (Screen.width == 720 && Screen.height == 1280)
        {
            
        }
        else if (Screen.width == 750 && Screen.height == 1366)
        {

        }
        else if (Screen.width == 720 && Screen.height == 1344)
        {
            SetCamera(6.0f);
        }
        else if (Screen.width == 720 && Screen.height == 1384)
        {
            SetCamera(6.0f);
        }
        else if (Screen.width == 720 && Screen.height == 1396)
        {
            SetCamera(6.0f);
        }
        else if (Screen.width == 1080 && Screen.height == 1920)
        {
        }
        else if (Screen.width == 720 && Screen.height == 1520)
        {
            SetCamera(6.3f);
        }
        else if(Screen.width == 1080 && Screen.height == 2160)
        {
            SetCamera(6.0f);
        }
        else if (Screen.width == 1080 && Screen.height == 2248)
        {
            SetCamera(6.3f);
        }
        else if (Screen.width == 1080 && Screen.height == 2316)
        {
            SetCamera(6.3f);
        }
        else if (Screen.width == 1080 && Screen.height == 2280)
        {
            SetCamera(6f);
        }
        else if (Screen.width == 1125 && Screen.height == 2436)
        {
            SetCamera(6.3f);
        }
        else if (Screen.width == 1440 && Screen.height == 2560)
        {
            // 1440x2560 is the only case that lowers the size, to 5.2, which shows less of the
            // world.
            SetCamera(5.2f);
        }
        else if (Screen.width == 1440 && Screen.height == 2880)
        {
            SetCamera(6.0f);
        }
    }

    void SetCamera(float value)
    {
        // Orthographic size is half the visible world height, so 6.0 shows 12 world units from top
        // to bottom.
        Camera.main.orthographicSize = value;
    }
}
