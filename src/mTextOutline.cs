/*
 * Keeps the sibling Text from Awake so callers can swap its material, such as the grey one, and
 * later restore the shared outline material.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent(typeof(Text))]
public class mTextOutline : UIBehaviour
{
    private Text _mtex;

    protected override void Awake()
    {
        base.Awake();

        _mtex = GetComponent<Text>();
    }

    public void SetTextMat(Material _mat)
    {
        _mtex.material = _mat;
    }

    public void ResetTextOutlineMAt()
    {
        _mtex.material = ImageGrey.MtextOutlineMat;
    }
}
