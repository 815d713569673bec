/*
 * Base of every panel view: OnEnter shows the panel, OnExit hides it and then reports the end of
 * its (absent) close animation through OnAnimEnd, OnReInit refreshes it when it is shown again.
 */
using UnityEngine;

namespace CommonWorkFlow.UIBase
{
    public enum OpenPanelType
    {
        Open_Mul,
        Open_Single,
        Open_Single_WithFunction,
        Open_NotDisable,
    }

    public enum RectTransformType
    {
        ACTIVE,
    }

    public class BaseView : MonoBehaviour
    {
        public RectTransformType rectTransformType;
        public Callback OnAnimEnd;

        public virtual void OnEnter()
        {
            gameObject.SetActive(true);
        }

        public virtual void OnExit()
        {
            gameObject.SetActive(false);
            if (OnAnimEnd != null)
            {
                OnAnimEnd();
            }
        }

        public virtual void OnReInit()
        {
        }
    }
}
