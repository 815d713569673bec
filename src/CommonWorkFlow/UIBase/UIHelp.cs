/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace CommonWorkFlow.UIBase
{
    public class UIHelp : MonoBehaviour
    {
    }
}
