/*
 * Collects every ParticleSystem on this object and its children in Awake, exposes the first as the
 * main effect, and plays them all on request.
 */
using UnityEngine;

public class SingleParticleSysCtrl : MonoBehaviour {
   
    ParticleSystem[] particleSystems;

    /// <summary>
    /// 总特效
    /// </summary>
    public ParticleSystem MainParticleSystem
    {
        get
        {
            return particleSystems[0];
        }    
    }

    void Awake()
    {
        particleSystems = this.GetComponentsInChildren<ParticleSystem>();
    }

    /// <summary>
    /// 播放全部特效
    /// </summary>
    public void PlayAllEffect()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }
    }
}
