/*
 * Maps each TexturePackPath value to its texture folder path under TexturesOnLoad, used for atlas
 * loading; a value without a case falls through and returns string.Empty.
 */
using UnityEngine;


public class EnumUtils
{


    //贴图资源
    public static string GetTexturePackPath(TexturePackPath value)
    {
        string tmp = string.Empty;
        switch (value)
        {
            case TexturePackPath.HairCutMainPack:
                tmp = "TexturesOnLoad/HairCutMainPack";
                break;
            case TexturePackPath.peopleHairStyle:
                tmp = "TexturesOnLoad/peopleHairStyle";
                break;
            case TexturePackPath.MultipleMode:
                tmp = "TexturesOnLoad/MultipleMode";
                break;
        }

        return tmp;
    }



}
