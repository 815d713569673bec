/*
 * Moves a RectTransform's anchored position from one point to another through DOTween, then calls
 * OnComplete.
 */
using CommonWorkFlow;
using DG.Tweening;
using UnityEngine;

namespace DoTweener
{
    public class HCTweenRectTranPosition : MonoBehaviour
    {
        public Vector2 from;
        public Vector2 to;
        public float duration = 0.5f;
        public Callback OnComplete;

        public void PlayForward()
        {
            RectTransform rect = GetComponent<RectTransform>();
            rect.anchoredPosition = from;
            DOTween.To(() => rect.anchoredPosition, x => rect.anchoredPosition = x, to, duration).OnComplete(() =>
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
            });
        }
    }
}
