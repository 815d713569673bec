/*
 * Local rotation tween component that BarberBase keeps a reference to; nothing of it is called.
 */
using UnityEngine;

namespace DoTweener
{
    public class HCTweenLocalRotation : MonoBehaviour
    {
    }
}
