/*
 * Greys out UI images, text, outlined labels, sprite renderers and general renderers by giving
 * them one of two materials that every caller shares. Each On method first finds its grey shader
 * by name if it is not yet cached. It then takes the single instance from GetMaterial or
 * GetTextMaterial, so the shader must be found before the first material is built. The outline
 * material exposed here is what mTextOutline restores to undo greying.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class ImageGrey {
    private static Material _mat;
    private static Material _texMat;
    private static Shader ShaderGrey;
    private static Shader TextGrey;
    private static Queue<Material> materialQueue = new Queue<Material>();

    private static Shader _TextOutlineShader;
    public static Shader TextOutlineShader
    {
        get{
            if(_TextOutlineShader == null)
            {
                _TextOutlineShader = Shader.Find("mTextPro/mTextOutline");
            }
            return _TextOutlineShader;
        }
    }

    private static Material _mtextOutlineMat;

    public static Material MtextOutlineMat
    {
        get{
            if(_mtextOutlineMat == null)
            {
                _mtextOutlineMat = new Material(TextOutlineShader);
            }
            return _mtextOutlineMat;
        }
    }

    /// <summary>
    /// Builds the material from ShaderGrey on the first call and reuses it afterwards. Every greyed
    /// object holds this same instance, so editing its properties changes all of them.
    /// </summary>
    public static Material GetMaterial() {
        if (_mat != null)
         return _mat;

        _mat = new Material(ShaderGrey);
        return _mat;
    }

    public static Material GetTextMaterial() {
         if (_texMat != null)
         return _texMat;

        _texMat = new Material(TextGrey);
        return _texMat;
    }

    public static void SetMaterial(Material mat) {
        
    }

    public static void OnImageGrey(Image image) {
        if (ShaderGrey == null) {
            ShaderGrey = Shader.Find("Sprites/ImageGrey");
        }
        image.material = GetMaterial();
    }
    public static void OnTextGrey(Text text) {
        if (TextGrey == null) {
            TextGrey = Shader.Find("Sprites/TextGrey");
        }
        text.material = GetTextMaterial();
    }

    /// <summary>
    /// Goes through the component rather than a bare Text, so the label can later return to the
    /// outline material.
    /// </summary>
    public static void OnTextOutlineGrey(mTextOutline mtextPro)
    {
        if (TextGrey == null) {
            TextGrey = Shader.Find("Sprites/TextGrey");
        }

        mtextPro.SetTextMat(GetTextMaterial());
    }

    public static void OnSpriteGrey(SpriteRenderer spriteRenderer) {
        if (ShaderGrey == null) {
            ShaderGrey = Shader.Find("Sprites/ImageGrey");
        }
        spriteRenderer.material = GetMaterial();
    }



    public static void OnRendererGrey(Renderer renderer) {
        if (ShaderGrey == null) {
            ShaderGrey = Shader.Find ("Sprites/ImageGrey");
        }
        renderer.material = GetMaterial ();
    }

}
