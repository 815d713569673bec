/*
 * Bridges calls to and from the Android side by method name. Outgoing calls go through a native
 * object obtained from the current activity. Incoming JSON messages are routed by their "function"
 * field to callbacks registered under the same name, so a callback must be registered before its
 * message arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;
namespace CommonWorkFlow.SDKManager
{
    public class AndroidSDKMsgHandler : MonoBehaviour, IinteractionEntity
    {

        /// <summary>
        /// Callbacks keyed by function name; each name holds one callback, and the first
        /// registration stays.
        /// </summary>
        public Dictionary<string, Callback<JsonObject>> _funcCollection;

        private void Awake()
        {
            // Runs when the component is added, so the dictionary exists before any registration.
            init();
        }

        public void init()
        {
            _funcCollection = new Dictionary<string, Callback<JsonObject>>();
        }
        public void DeployFunc(string Funcname, params object[] args)
        {
            InvokeSDKFunc(Funcname, args);
        }

        /// <summary>
        /// 调用平台相关函数
        /// </summary>
        /// <param name="Funcname">调用的函数名</param>
        /// <param name="_cb">该函数回调的函数，若为空则不等待回调</param>
        /// <param name="args">函数参数</param>
        public void DeployFunc(string Funcname, Callback<JsonObject> _cb, params object[] args)
        {
            // The call goes out before its callback is registered; a repeated name still sends the
            // call but keeps the earlier callback and logs an error.
            InvokeSDKFunc(Funcname, args);
            DeployReceiveFunc(Funcname, _cb);
        }

        public void DeployReceiveFunc(string Funcname, Callback<JsonObject> _cb)
        {
            if (!_funcCollection.ContainsKey(Funcname))
            {
                if (_cb != null)
                {
                    _funcCollection.Add(Funcname, _cb);
                }
                else
                {
                    Debug.LogError("-------------------  " + Funcname + "  配置方法的回调不能为空 -------------------");
                }
            }
            else
            {
                Debug.LogError("-------------------  " + Funcname + "  配置方法已存在 -------------------");
            }
            return;
        }

        public void InvokeSDKFunc(string Funcname, params object[] args)
        {
            // A fresh native lookup is made on every call: the current activity is passed to
            // static "aa" of com.f.a.b.c.abc, and Funcname is then called on the returned object.
            // The four references are released when the call returns.
            using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaClass jclassrel = new AndroidJavaClass("com.f.a.b.c.abc");
            using AndroidJavaObject sdkRel = jclassrel.CallStatic<AndroidJavaObject>("aa", new object[] { jo });
            sdkRel.Call(Funcname, args);
        }

        public void ReceiveMessage(string json)
        {
            JsonObject jobj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(json);
            // A message whose function name has no registered callback is only logged.
            string Funcname = jobj.GetString("function");
            if (_funcCollection.ContainsKey(Funcname))
            {
                if (_funcCollection[Funcname] != null)
                {
                    _funcCollection[Funcname](jobj);
                }
                else
                {
                    Debug.LogError("-------------------  该方法的回调 丢失 -------------------");
                }
            }
            else
            {
                Debug.LogError("-------------------  没有配置 该方法的回调  "+ json + " Funcname "+Funcname
                    + " _funcCollection " + _funcCollection.Count + " -------------------");
            }
        }
    }

}
