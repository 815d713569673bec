/*
 * Gives one global entry point for opening and closing interface panels, forwarding every call to
 * a WindowSwitch component on the same object. The instance is set either by Awake, when a canvas
 * already holding this component loads, or lazily by loading the common canvas prefab from
 * Resources and setting it up for camera-space rendering. UITransform is the child that panels are
 * parented under by default, and WindowSwitch reads it back through instance.
 */
using UnityEngine;
using UnityEngine.UI;
namespace CommonWorkFlow.UIBase
{
    public class PanelManager : MonoBehaviour
    {
        /// <summary>
        /// Resolved once in Awake and used by every forwarding method; it is added to this object
        /// when the object has none.
        /// </summary>
        private WindowSwitch windowswitch;
        public Transform UITransform
        {
            get
            {
                // The child is cached after the first successful lookup; while no child named UI
                // exists, every read searches again and returns null.
                if (mUITransform == null)
                {
                    mUITransform = transform.Find("UI");
                }
                return mUITransform;
            }
        }
        private Transform mUITransform;
        private static PanelManager mInstance;
        public static PanelManager instance
        {
            get
            {
                // Lazy creation runs only when no instance exists yet; the clone is raised to the
                // last sibling, renamed, and given the main camera and the UI sorting layer.
                if (mInstance == null)
                {
                    GameObject obj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/UI/Common/UI_Canvas"));
                    obj.transform.SetAsLastSibling();
                    obj.name = "UI_Canvas";
                    Canvas canvas = obj.GetComponent<Canvas>();
                    canvas.renderMode = RenderMode.ScreenSpaceCamera;
                    canvas.worldCamera = Camera.main;
                    canvas.sortingLayerID = SortingLayer.NameToID("UI");
                    mInstance = obj.GetComponent<PanelManager>();
                    if (mInstance == null)
                    {
                        mInstance = obj.AddComponent<PanelManager>();
                    }
                }

                return mInstance;
            }
        }

        private void Awake()
        {
            // Assigning here lets a canvas already in the scene become the instance without the
            // lazy creation path; a later Awake on another copy replaces it.
            mInstance = this;
            windowswitch = this.gameObject.GetComponent<WindowSwitch>();
            if (windowswitch == null)
            {
                windowswitch = this.gameObject.AddComponent<WindowSwitch>();
            }
        }

        /// <summary>
        /// 开启界面
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="openType"></param>
        /// <param name="isNeedOcclusion">状态栏被遮挡</param>
        public T OpenPanel<T>(string name, string path, OpenPanelType openType = OpenPanelType.Open_Mul, bool isNeedOcclusion = true, Transform parent = null, bool isdestory = false) where T : BaseView
        {
            // With the defaults, Open_Mul keeps the current panel in the history, a null parent
            // means UITransform, and a false isdestory keeps the panel alive when it is closed.
            return windowswitch.OpenWindow<T>(name, path, openType, isNeedOcclusion, parent, isdestory);
        }

        /// <summary>
        /// 关闭当前界面
        /// </summary>
        public void CloseCurrentPanel()
        {
            windowswitch.CloseCurrentWindow();
        }

        /// <summary>
        /// 关闭当前界面  包括动画
        /// </summary>
        public void CloseCurrentPanelWithAnim()
        {
            windowswitch.CloseWindowAnim();
        }

        /// <summary>
        /// 关闭所有界面
        /// </summary>
        public void CloseAllPanel()
        {
            windowswitch.CloseAllWindow();
        }

        /// <summary>
        ///  关闭2个界面
        /// </summary>
        public void CloseSomePanel()
        {
            // Closes two panels, or fewer if the history runs out first.
            windowswitch.CloseSomePanel(2);
        }
    }
}
