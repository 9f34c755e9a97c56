/*
 * Keeps one UI Graphic tinted with the current theme's colour for a chosen ColorType. It reads
 * GameManager.Instance.CurrentColorResource once in Start and again every frame in Update, so a
 * theme swap shows without extra calls. IgnoreAlpha lets the Graphic keep its own transparency.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineColor : MonoBehaviour
{
    public ColorType ColorType;
    public Graphic Graphic;

    public bool IgnoreAlpha;
    /// <summary>
    /// Set only in Start, so a Graphic assigned after Start is never tinted.
    /// </summary>
    private bool IsGraphicSet;

    private void Start()
    {
        if (Graphic != null)
        {
            IsGraphicSet = true;
        }

        if (IsGraphicSet)
        {
            if (IgnoreAlpha)
            {
                // Color32 converts implicitly to Color, mapping 0..255 channels onto 0..1. The
                // graphic's current alpha is then written back, so fades driven elsewhere survive
                // the retint.
                Color color = GameManager.Instance.CurrentColorResource.GetColorByEnum(ColorType);
                color.a = Graphic.color.a;
                Graphic.color = color;
            }
            else
            {
                Graphic.color = GameManager.Instance.CurrentColorResource.GetColorByEnum(ColorType);
            }
        }
    }

    /// <summary>
    /// Repeats Start's tinting each frame, which picks up any change of CurrentColorResource.
    /// </summary>
    private void Update()
    {
        if (IsGraphicSet)
        {
            if (IgnoreAlpha)
            {
                Color color = GameManager.Instance.CurrentColorResource.GetColorByEnum(ColorType);
                color.a = Graphic.color.a;
                Graphic.color = color;
            }
            else
            {
                Graphic.color = GameManager.Instance.CurrentColorResource.GetColorByEnum(ColorType);
            }
        }
    }
}
