/*
 * Applies the configured sorting order to the assigned TrailRenderer once at Start.
 */
using UnityEngine;

/// <summary>
/// 设置当前脚本接挂在的游戏物体上的特效显示层级
/// </summary>
public class TrailSortingOrder : MonoBehaviour {

    public TrailRenderer m_TrailRanderer;
    public int m_SortingOrder;

    void Start ()
    {
        m_TrailRanderer.sortingOrder = m_SortingOrder;
    }
}
