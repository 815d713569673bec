/*
 * Colors and plays the hair-clipping particles. Awake caches this ParticleSystem and its "hair"
 * child. SetUpParticle gives both the same start-color range built from the hair color, and
 * PlayEffect and StopEffect drive both together.
 */
using UnityEngine;

public class HairParticleSystemCtrl : MonoBehaviour {

    private ParticleSystem effet01;
    private ParticleSystem effet02;
    public Color c11;

    private float brightenValue;
    private float h, s, v;

    void Awake()
    {
        effet01 = GetComponent<ParticleSystem>();
        effet02 = transform.Find("hair").GetComponent<ParticleSystem>();
        // A brightening step of 60 out of 255 on the HSV value scale, about 0.235.
        brightenValue = 60.0f/255.0f;
    }

    public void SetUpParticle(Color MainColor)
    {
        // White hair would produce white particles, so the inspector color c11 is used in its
        // place.
        if (MainColor.Equals(Color.white))
        {
            MainColor = c11;
        }
        ParticleSystem.MainModule mainModle01 = effet01.main;
        ParticleSystem.MainModule mainModle02 = effet02.main;
        ParticleSystem.MinMaxGradient SetColor = mainModle01.startColor;

        SetColor.colorMax = MainColor;
        Color.RGBToHSV(MainColor,out h, out s, out v);
        v += brightenValue;
        // The lower color is the same hue and saturation, made brighter. For example, v 0.5
        // becomes about 0.735.
        SetColor.colorMin = Color.HSVToRGB(h, s, v);

        mainModle01.startColor = SetColor;
        mainModle02.startColor = SetColor;

    }

    public void PlayEffect()
    {
        effet01.Play();
        effet02.Play();
    }
    public void StopEffect()
    {
        effet01.Stop();
        effet02.Stop();
    }
}
