/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

/// <summary>
/// 单桌控制器
/// </summary>
public class CuttingTableGroupCtrl : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
    
}
