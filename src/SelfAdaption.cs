/*
 * Sizes a BoxCollider2D to match a RectTransform's rect once at Start, falling back to components
 * on the same object and doing nothing if either one is missing.
 */
using UnityEngine;
using UnityEngine.U2D;

// 根据RectTransform的大小设置BoxCollider2D的尺寸
public class SelfAdaption : MonoBehaviour 
{
    public RectTransform _TagetRect;
    public BoxCollider2D _BoxCollider;

    void Start()
    {
        if (null == _TagetRect)
        {
            _TagetRect = transform.GetComponent<RectTransform>();
        }

        if (null == _BoxCollider)
        {
            _BoxCollider = transform.GetComponent<BoxCollider2D>();
        }

        if (null == _TagetRect || null == _BoxCollider) return;

        _BoxCollider.size = _TagetRect.rect.size;
    }   
}
