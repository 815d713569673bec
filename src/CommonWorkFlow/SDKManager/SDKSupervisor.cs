/*
 * Base for SDK managers: init keeps the owning GameObject alive across scene loads, and subclasses
 * fill in the three empty Deploy hooks.
 */
using UnityEngine;

namespace CommonWorkFlow.SDKManager
{
    /// <summary>
    /// 所有SDK管理器的基类
    /// </summary>
    public class SDKSupervisor : MonoBehaviour, ISupervisorCore
    {
        protected AndroidSDKMsgHandler _androidSDKMsgHandler;
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void init()
        {
            DontDestroyOnLoad(this.gameObject);
        }
        public virtual void DeployPlatform()
        {
        }
        public virtual void DeployStatistical()
        {
        }
        public virtual void DeployUsefullFunc()
        {
        }
    }
}
