/*
 * Fades a Text's alpha from one value to another through DOTween, then calls OnComplete.
 */
using CommonWorkFlow;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DoTweener
{
    public class HCTweenTextAlpha : MonoBehaviour
    {
        public float from = 1f;
        public float to = 0f;
        public float duration = 0.5f;
        public Callback OnComplete;

        public void PlayForward()
        {
            Text text = GetComponent<Text>();
            // Snaps alpha to from before tweening, so every play starts there whatever the text
            // showed.
            text.color = new Color(text.color.r, text.color.g, text.color.b, from);
            // The setter rebuilds the colour from the current red, green and blue, so only alpha
            // changes and a colour change made during the fade is kept.
            DOTween.To(() => text.color.a, x => text.color = new Color(text.color.r, text.color.g, text.color.b, x), to, duration).OnComplete(() =>
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
            });
        }
    }
}
