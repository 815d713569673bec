/*
 * Tracks which interface panel is current and which earlier panels can be returned to, showing and
 * hiding them as panels open and close. OpenWindow and PerOpenWindow first look for the panel by
 * name under its parent, otherwise take it from the preload pool or a Resources prefab, and attach
 * its BaseView. The private OpenWindow then applies the open mode, pushing the outgoing panel's
 * name on preStack and, depending on the mode, hiding it. Every opened panel is registered by name
 * in mPanelDic, and CloseCurrentWindow pops preStack and looks the name up there to restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace CommonWorkFlow.UIBase
{
    public class WindowSwitch : MonoBehaviour
    {
        /// <summary>
        /// Set by each instance's Awake; PanelManager uses its own reference rather than this
        /// field.
        /// </summary>
        public static WindowSwitch instance;
        //  登记所有的窗体
        private Dictionary<string, PanelInfo> mPanelDic = new Dictionary<string, PanelInfo>();
        // 上一个窗体
        private PanelInfo prePanel;
        //  当前使用中窗体
        private PanelInfo curPanel;
        // 之前窗体堆栈
        private Stack<string> preStack;
        /// <summary>
        /// 当前窗口信息
        /// </summary>
        /// <value>The current panel.</value>
        public PanelInfo CurPanel
        {
            // Null before any open, and after a close finds no registered panel to restore.
            get
            {
                return curPanel;
            }
        }

        /// <summary>
        /// 之前打开的窗口信息
        /// </summary>
        /// <value>The pre panel.</value>
        public PanelInfo PrePanel
        {
            get
            {
                // Usually the panel named on top of preStack: opens set it to the panel just
                // pushed, closes set it by peeking after the pop, and ClearStack may reset it.
                return prePanel;
            }
        }
        /// <summary>
        /// 自动升层级遇到整个字段不升
        /// </summary>
        public string[] AutoHierarchyNameID
        {
            get
            {
                // Names in this array are never moved to the last sibling when opened, so they
                // keep their draw order; a null array lets every panel be raised.
                return _AutoHierarchyNameID;
            }
            set
            {
                _AutoHierarchyNameID = value;
            }
        }
        private string[] _AutoHierarchyNameID;
        /// <summary>
        ///  UI预加载池
        /// </summary>
        public Dictionary<string, BaseView> UIPerfabPool
        {
            // Write-only; it must be assigned before any open reaches GetUIFormPerfabPool, which
            // reads it directly.
            set
            {
                _UIPerfabPool = value;
            }
        }
        private Dictionary<string, BaseView> _UIPerfabPool;

        /// <summary>
        /// 出站获取UI窗口 （生成或者缓存池）
        /// </summary>
        /// <param name="UIName"></param>
        /// <returns></returns>
        public Transform GetUIFormPerfabPool(string UIName,string path = "")
        {
            // A pooled view is removed from the pool when it is taken, so each preloaded entry is
            // handed out once; later opens find the panel under its parent instead.
            if (_UIPerfabPool.ContainsKey(UIName))
            {
                BaseView ui = _UIPerfabPool[UIName];
                _UIPerfabPool.Remove(UIName);
                if (ui.rectTransformType.Equals(RectTransformType.ACTIVE))
                {
                    ui.transform.position = Vector2.zero;
                }
                // worldPositionStays false keeps local position, rotation and scale; the caller
                // then reparents the panel again under its own parent.
                ui.transform.SetParent(PanelManager.instance.UITransform, false);
                return ui.transform;
            }
            else
            {
                // Without a pooled entry, the prefab at path in a Resources folder is cloned with
                // no parent; the caller then names and parents it.
                GameObject prefab = GameObject.Instantiate(Resources.Load(path)) as GameObject;
                return prefab.transform;
            }
        }
        //  窗口依赖这个栈，所有当前已打开的窗口都需要放到这个栈中
        //  如果打开了某个窗口，这些窗口都需要压入这个栈

        void Awake()
        {
            instance = this;
            // preStack exists only after this runs, so every open and close depends on Awake
            // having run first.
            preStack = new Stack<string>();
        }
        /// <summary>
        /// UI排序检测查看ID数组中是否有name
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        private bool seekNeedAutoHierarchy(string _name)
        {
            // Returns false for a name listed in AutoHierarchyNameID, meaning the panel is not
            // raised; the match is exact and case-sensitive.
            if(AutoHierarchyNameID != null)
            {
                for (int i = 0; i < AutoHierarchyNameID.Length; i++)
                {
                    if (_name.Equals(AutoHierarchyNameID[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 打开窗口,不存在创建，存在则打开
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="openType"></param>
        public T OpenWindow<T>(string name, string path, OpenPanelType openType = OpenPanelType.Open_Mul,
            bool isNeedOcclusion = true, Transform parent = null, bool isdestory = false) where T : BaseView
        {
            // A null parent falls back to PanelManager's UI child; reading PanelManager.instance
            // may create the canvas if none exists.
            if (parent == null)
            {
                parent = PanelManager.instance.UITransform;
            }

            T t = null;
            // Find without a slash searches only direct children. Opened panels are renamed to
            // name, so later calls find the same object here.
            Transform tempParent = parent.Find(name);
            //  查找当前窗口是否被实例化
            if (tempParent != null)
            {
                // For an existing object the view is read with GetComponent and may be null; the
                // private OpenWindow then toggles the GameObject's active state instead.
                if (t is BaseView)
                    Debug.Log("T is BaseCtrl");
                else
                    t = tempParent.GetComponent<T>();

                // Moving the panel to the last sibling draws it above the other panels under the
                // same parent.
                if(seekNeedAutoHierarchy(name))
                {
                    tempParent.SetAsLastSibling();
                }
                // The open mode is applied before OnReInit, so the view is already shown and
                // registered as current when it reinitialises.
                OpenWindow(tempParent.gameObject, openType, isdestory, t);
                if (t != null)
                {
                    t.OnReInit();
                }
            }
            else
            {
                // A new panel is renamed to name so that the Find above matches it on later opens.
                GameObject obj = GetUIFormPerfabPool(name, path).gameObject;
                if (obj != null)
                {
                    obj.transform.SetParent(parent, false);
                    obj.name = name;
                    if (seekNeedAutoHierarchy(name))
                    {
                        obj.transform.SetAsLastSibling();
                    }
                    if (t is BaseView)
                        Debug.Log("T is BaseCtrl");
                    else
                    {
                        // A missing T is added, so a new panel always has a view and is shown
                        // through OnEnter and OnExit.
                        t = obj.GetComponent<T>();
                        if (t == null)
                        {
                            t = obj.AddComponent<T>();
                        }
                    }

                    OpenWindow(obj, openType, isdestory, t);
                    if (t != null)
                    {
                        t.OnReInit();
                    }
                }
            }
            // Returns the panel's view, which can be null only for an existing object that has no
            // T.
            return t;
        }

        void OpenWindow(GameObject obj, OpenPanelType openType, bool isDestory, BaseView t)
        {
            // The modes differ only in how the outgoing panel is handled: Open_Mul pushes and
            // hides it, Open_Single pushes and hides it and then trims the history,
            // Open_NotDisable pushes it but leaves it visible, and Open_Single_WithFunction
            // neither records nor hides it. Reopening the current panel by name pushes nothing.
            switch (openType)
            {
                //  把之前的界面记录，隐藏当前界面
                case OpenPanelType.Open_Mul:
                    if (curPanel != null)
                    {
                        if (curPanel.name != obj.name)
                        {
                            prePanel = curPanel;
                            //  把之前的窗口压入栈
                            preStack.Push(prePanel.name);
                            // Hiding goes through ShowPanel, so a panel with a view gets OnExit
                            // rather than being deactivated.
                            ShowPanel(curPanel.t, false, curPanel.obj);
                        }
                    }
                    break;
                //  关闭之前的界面
                case OpenPanelType.Open_Single:
                    if (curPanel != null)
                    {
                        if (curPanel.name != obj.name)
                        {
                            prePanel = curPanel;// It's for address push back button action
                            preStack.Push(prePanel.name);
                            ShowPanel(curPanel.t, false, curPanel.obj);
                        }
                    }
                    // Example: with history [A] and current B, opening C pushes B, then ClearStack
                    // pops B and A unless one of them is BuildFuncPanel, which stays on top.
                    ClearStack(true);
                    break;
                //  不改变之前界面，并显示当前界面
                case OpenPanelType.Open_Single_WithFunction:
                    // The current panel is replaced without being recorded, so closing the new
                    // panel returns to the previous stack top and skips the replaced panel.
                    break;
                case OpenPanelType.Open_NotDisable:
                    if (curPanel != null)
                    {
                        if (curPanel.name != obj.name)
                        {
                            prePanel = curPanel;
                            preStack.Push(prePanel.name);
                        }
                    }
                    break;
            }

            // The new panel is shown after the outgoing one is handled, and a fresh PanelInfo
            // carries this call's mode and destroy flag.
            ShowPanel(t, true, obj);

            curPanel = new PanelInfo();
            curPanel.name = obj.name;
            curPanel.obj = obj;
            curPanel.type = openType;
            curPanel.isDestory = isDestory;
            curPanel.t = t;
            // Only the first registration for a name is stored, so CloseCurrentWindow restores
            // that first PanelInfo even if later opens used other settings.
            if (!mPanelDic.ContainsKey(curPanel.name))
            {
                mPanelDic.Add(curPanel.name, curPanel);
            }
        }

        /// <summary>
        ///  预加载界面 先显示，在关掉之前界面
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="isDestory"></param>
        public void PreOpenWindow(GameObject obj, OpenPanelType openType, bool isDestory, BaseView t)
        {
            // The panel goes through normal mode handling and is then closed at once, which hides
            // it and restores the popped panel; with isDestory set it is destroyed instead.
            OpenWindow(obj, openType, isDestory, t);
            CloseCurrentWindow();
        }

        /// <summary>
        ///  预加载界面 先显示，在关掉之前界面
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <param name="isDestory"></param>
        public void PerOpenWindow<T>(string name, string path, OpenPanelType openType = OpenPanelType.Open_Mul, Transform parent = null,
            bool isDestory = false) where T : BaseView
        {
            // Uses the same lookup and creation steps as OpenWindow<T>, ends in PreOpenWindow, and
            // returns nothing.
            if (parent == null)
            {
                parent = PanelManager.instance.UITransform;
            }

            T t = null;
            Transform tempParent = parent.Find(name);
            //  查找当前窗口是否被实例化
            if (tempParent != null)
            {
                if (t is BaseView)
                    Debug.Log("T is BaseCtrl");
                else
                    t = tempParent.GetComponent<T>();

                if (seekNeedAutoHierarchy(name))
                {
                    tempParent.SetAsLastSibling();
                }
                PreOpenWindow(tempParent.gameObject, openType, isDestory, t);
                if (t != null)
                {
                    // OnReInit runs after the panel has already been hidden again.
                    t.OnReInit();
                }
            }
            else
            {
                GameObject obj = GetUIFormPerfabPool(name, path).gameObject;
                if (obj != null)
                {
                    obj.transform.SetParent(parent, false);
                    obj.name = name;
                    if (seekNeedAutoHierarchy(name))
                    {
                        obj.transform.SetAsLastSibling();
                    }
                    if (t is BaseView)
                        Debug.Log("T is BaseCtrl");
                    else
                    {
                        t = obj.GetComponent<T>();
                        if (t == null)
                        {
                            t = obj.AddComponent<T>();
                        }
                    }

                    PreOpenWindow(obj, openType, isDestory, t);
                    if (t != null)
                    {
                        t.OnReInit();
                    }
                }
            }
        }
        /// <summary>
        /// 关闭几个界面的统一接口
        /// </summary>
        public void CloseSomePanel(int count = 2)
        {       
            int tempCount = count;
            // Each pass closes one panel and restores the previous one, stopping early once
            // nothing is current; for example, count 2 with history [A] and current B closes B,
            // restores A, then closes A.
            while (tempCount > 0 && curPanel != null)
            {
                tempCount--;
                CloseCurrentWindow();
            }
        }
        /// <summary>
        /// 关闭所有窗口
        /// </summary>
        public void CloseAllWindow()
        {
            // Emptying the history first leaves the following close nothing to restore, so
            // curPanel ends null; other panels keep their visibility.
            prePanel = null;
            preStack.Clear();
            CloseCurrentWindow();
        }

        /// <summary>
        /// Set when an animated close of the current panel starts and cleared by the view's
        /// OnAnimEnd callback, or at once for a panel without a view; until then, further
        /// animated closes are ignored.
        /// </summary>
        bool isOpenPanelOnce = false;
        /// <summary>
        /// 关闭界面 有关闭动画 监听动画结束回调 关闭界面
        /// </summary>
        public void CloseWindowAnim()
        {
            if (!isOpenPanelOnce && curPanel != null)
            {
                isOpenPanelOnce = true;
                CloseCurrentWindow(true);
            }
        }
        /// <summary>
        /// 关闭当前窗口，打开之前打开的窗口
        /// </summary>
        /// <param name="isAnim"></param>
        public void CloseCurrentWindow(bool isAnim = false)
        {
            if (curPanel != null)
            {
                // whether play anim
                if (isAnim)
                {
                    // Only the reset of isOpenPanelOnce is attached here; the hide below is the
                    // same as a plain close. A panel without a view has no animation to wait for.
                    if (curPanel.t != null)
                    {
                        curPanel.t.OnAnimEnd = () =>
                        {
                            isOpenPanelOnce = false;
                        };
                    }
                    else
                    {
                        isOpenPanelOnce = false;
                    }
                }

                // The current panel is always hidden first; a panel not marked isDestory stays in
                // mPanelDic so it can be restored later.
                ShowPanel(curPanel.t, false, curPanel.obj);
                //  销毁当前窗口
                if (curPanel.isDestory)
                {
                    if (mPanelDic.ContainsKey(curPanel.name))
                    {
                        mPanelDic.Remove(curPanel.name);
                    }
                    // Removing the registration as well means a later open by the same name builds
                    // a new object.
                    GameObject.Destroy(curPanel.obj);
                    curPanel.obj = null;
                    curPanel = null;
                }

                // After the pop, prePanel is read from the next entry down. A popped name that is
                // not registered ends with nothing current, and no deeper entry is tried.
                string panelName = PopStack();
                prePanel = GetPreObj();
                if (!string.IsNullOrEmpty(panelName) && mPanelDic.ContainsKey(panelName))
                {
                    curPanel = mPanelDic[panelName];
                    ShowPanel(curPanel.t, true, curPanel.obj);
                    // A restored panel gets OnReInit from its BaseView as well as OnEnter from
                    // ShowPanel.
                    BaseView baseView = curPanel.obj.GetComponent<BaseView>();
                    if (baseView != null)
                    {
                        baseView.OnReInit();
                    }
                }
                else
                {
                    curPanel = null;
                }
            }
        }

        #region 窗口内部公共函数
        private void ShowPanel(BaseView t, bool isShow, GameObject obj)
        {
            // Panels with a view are shown and hidden through OnEnter and OnExit; only panels
            // without a view have their GameObject activated or deactivated.
            if (t != null)
            {
                if (isShow)
                    t.OnEnter();
                else
                    t.OnExit();
            }
            else
            {
                obj.SetActive(isShow);
            }
        }
        /// <summary>
        /// 清空所有窗口
        /// </summary>
        private void ClearStack(bool saveBuilding)
        {
            // With saveBuilding, entries are popped until BuildFuncPanel is on top; that entry and
            // everything below it are kept, and it becomes prePanel when registered. An empty name
            // on top clears everything. Without saveBuilding, the whole history is cleared.
            if (saveBuilding)
            {
                string panelName = string.Empty;
                while (preStack != null && preStack.Count > 0)
                {
                    panelName = preStack.Peek();
                    if (string.IsNullOrEmpty(panelName))
                    {
                        prePanel = null;
                        preStack.Clear();
                        break;
                    }
                    else
                    {
                        if ("BuildFuncPanel" != panelName)
                        {
                            preStack.Pop();
                        }
                        else
                        {
                            if (mPanelDic.ContainsKey(panelName))
                            {
                                prePanel = mPanelDic[panelName];
                            }
                            else
                            {
                                prePanel = null;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                prePanel = null;
                preStack.Clear();
            }
        }

        /// <summary>
        /// 出栈
        /// </summary>
        /// <returns></returns>
        private string PopStack()
        {
            // Returns an empty string for an empty history, which CloseCurrentWindow treats as
            // nothing to restore.
            if (preStack != null && preStack.Count > 0)
            {
                return preStack.Pop();
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取上一个窗口
        /// </summary>
        /// <returns></returns>
        private PanelInfo GetPreObj()
        {
            string panelName = PeekStack();
            // Looks up the name on top of the history without popping it, returning null when that
            // name is not registered.
            if (mPanelDic.ContainsKey(panelName))
            {
                return mPanelDic[panelName];
            }
            return null;
        }

        /// <summary>
        /// 查看栈顶数据，但不会移除
        /// </summary>
        /// <returns></returns>
        private string PeekStack()
        {
            if (preStack != null && preStack.Count > 0)
            {
                return preStack.Peek();
            }
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Holds one registered panel: its name, which is both the mPanelDic key and the entry
        /// pushed on preStack; its object; the mode it was opened with; whether closing destroys
        /// it; and its view, which may be null.
        /// </summary>
        public class PanelInfo
        {
            public string name;
            public GameObject obj;
            public OpenPanelType type;
            public bool isDestory;
            public BaseView t;
            public PanelInfo()
            {
                name = string.Empty;
                obj = null;
                type = OpenPanelType.Open_Mul;
                isDestory = false;
                t = null;
            }
        }
    }
}
