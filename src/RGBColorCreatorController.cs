using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The RGB colour picker screen. Its three sliders, from 0 to 255, make the current colour; the
/// pipette button hands the next tap on the page to ColoringController.
/// </summary>
public class RGBColorCreatorController : MonoBehaviour
{
    public ColoringController Controller;
    public Slider RedSlider;
    public Slider GreenSlider;
    public Slider BlueSlider;

    public void EnablePicker(Color32 color)
    {
        ChangeColor(color);
        gameObject.SetActive(true);
    }

    public void ChangeColor(Color32 color)
    {
        RedSlider.value = color.r;
        GreenSlider.value = color.g;
        BlueSlider.value = color.b;
    }

    public void AcceptClicked()
    {
        Controller.ChangeColor(new Color32((byte)RedSlider.value, (byte)GreenSlider.value, (byte)BlueSlider.value, 255));
        Controller.colorPickerController.DeselectAllPencils();
        Close();
    }

    public void CancelClicked()
    {
        Close();
    }

    public void PipetteClicked()
    {
        gameObject.SetActive(false);
        Controller.SetState(GameState.PIPETTE_ENABLED);
    }

    /// <summary>
    /// Ends the pipette mode; a crayon tap calls this.
    /// </summary>
    public void DisablePipette()
    {
        if (Controller.GetCurrentGameState() == GameState.PIPETTE_ENABLED)
        {
            Controller.SetState(GameState.COLORING);
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
        Controller.SetState(GameState.COLORING);
    }
}
