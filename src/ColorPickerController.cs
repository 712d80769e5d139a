/*
 * Builds the pencil strip from the default palette and keeps the created pencil elements so it can
 * change their selection marks. Each pencil is given this controller as its parent, and
 * ColorSelected passes a chosen color on to the owning ColoringController. Index 0 is the magic
 * pencil, so the easy-coloring toggles need a palette of at least two colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorPickerController {

	ColoringController parent;
	List<ModelKredkiScript> kredki = new List<ModelKredkiScript>();


	public ColorPickerController(ColoringController _parent) {
		parent = _parent;
		FillWithDefaultColors();
	}

	public void DisablePipette() {
		parent.DisablePipette();
	}

	private void FillWithDefaultColors() {
		ColorPalette myPal = new ColorPalette();

		foreach(Color32 col in myPal.Palette) {
			ModelKredkiScript element = GameObject.Instantiate(parent.ColorPickerElementPrefab, parent.ColorPickerListElementParent);
			kredki.Add(element);
			element.SetColor(col);
			element.SetParent(this);
		}

		if (parent.SceneIsRunningInLandscapeMode) {
			parent.ColorPickerScrollRect.verticalNormalizedPosition = 1f;
		}
	}


	public void ColorSelected(Color32 color) {
		// Clears the mark on every pencil, including the one just picked, so that pencil stays
		// unmarked unless something marks it after this returns.
		parent.ChangeColor(color);
		foreach(ModelKredkiScript kredka in kredki) {
			kredka.MarkDeselected();
		}
	}

	public void FakeColorClick(int id) {
		kredki[id].Click();
	}

	public bool IsMagicPencilSelected(){
		return kredki[0].IsSelected;
	}

	//MAGIC PENCIL
	public void EnableEasyColoring() {
		// Turns pencil 0 into the magic pencil and selects it by simulating its click.
		kredki[0].SetAsMagic();
		FakeColorClick(0);
	}

	//REGULAR PENCIL
	public void DisableEasyColoring() {
		// Reverts pencil 0 and selects pencil 1 instead.
		kredki[0].SetAsNormal();
		FakeColorClick(1);
	}

	//Helpers
	public void FakeColorClickAtColor(Color32 color) {
		foreach(ModelKredkiScript kredka in kredki) {
			kredka.MarkDeselected();
			if (Przydasie.SameColor(kredka.GetColor(), color)) {
				kredka.MarkSelected();
			}
		}
	}

	public void DeselectAllPencils() {
		foreach(ModelKredkiScript kredka in kredki) {
			kredka.MarkDeselected();
		}
	}
}
