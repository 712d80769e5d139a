using UnityEngine;

/// <summary>
/// Scales the canvas for the screen, with the factors that Przydasie.GetWellSizedDialog uses for
/// the dialogs.
/// </summary>
public class ScreenResizer
{
    private Canvas canvas;

    public ScreenResizer(Canvas _canvas, ColoringController _controller)
    {
        canvas = _canvas;
    }

    public void Resize()
    {
        Przydasie.ScreenSize size = Przydasie.GetScreenSize();
        if (size == Przydasie.ScreenSize.small)
        {
            canvas.scaleFactor = 1f;
        }
        else if (size == Przydasie.ScreenSize.medium)
        {
            canvas.scaleFactor = 1.3f;
        }
        else
        {
            canvas.scaleFactor = 1.5f;
        }
    }
}
