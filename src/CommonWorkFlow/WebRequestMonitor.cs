/*
 * Web request component that GameController keeps a reference to; nothing of it is called.
 */
using UnityEngine;

namespace CommonWorkFlow
{
    public class WebRequestMonitor : MonoBehaviour
    {
    }
}
