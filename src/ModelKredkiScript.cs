/*
 * Represents one selectable colour swatch in a picker. It stores a Color32, tints its child named
 * "Grafit" with it, and reports that colour to a ColorPickerController when clicked, scaling
 * itself up as the selection mark. SetParent must run before Click has any effect. In magic mode
 * every child is shown, the "Maska" sprite is switched to MagicTexture, and Update keeps rewriting
 * the colour so the hue cycles.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelKredkiScript : MonoBehaviour {
	
	private Color32 color;
	private ColorPickerController parent;
	public Texture2D MagicTexture;
	public Texture2D NormalTexture;

	private bool selected = false;
	private bool IsMagic = false;
	public ParticleSystem partSystem;

	public bool IsSelected
	{
		get{ 
			return selected;
		}
	}

	/// <summary>
	/// Activates every child, then gives the "Maska" child a sprite made from MagicTexture.
	/// SetAsNormal reverses both steps with NormalTexture.
	/// </summary>
	public void SetAsMagic()
	{
		IsMagic = true;
		foreach (Transform tra in transform) {
			tra.gameObject.SetActive (true);
		}
		foreach (Transform tra in transform) {
			if (tra.gameObject.name == "Maska") {
				tra.GetComponent<Image> ().sprite = Przydasie.SpriteFromTexture2D (MagicTexture);
			}
		}
	}

	public void SetAsNormal()
	{
		IsMagic = false;
		foreach (Transform tra in transform) {
			tra.gameObject.SetActive (false);
		}
		foreach (Transform tra in transform) {
			if (tra.gameObject.name == "Maska") {
				tra.GetComponent<Image> ().sprite = Przydasie.SpriteFromTexture2D (NormalTexture);
			}
		}
	}

	/// <summary>
	/// Resets scale and position and pins the pivot to the top centre before applying the colour,
	/// so any earlier selection scaling is cleared.
	/// </summary>
	public void SetColor(Color32 c)
	{
		RectTransform t = GetComponent<RectTransform> ();
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		t.pivot = new Vector2 ( 0.5f, 1.0f);

		// Alpha zero means no colour: all children are hidden, and the stored colour keeps its
		// previous value.
		if (c.a != 0) {
			color = c;
			foreach (Transform tra in transform) {
				if (tra.gameObject.name == "Grafit") {
					// Near-black and near-white are clamped only for display. For example (2,3,1)
					// is drawn as (5,5,5) while GetColor still returns (2,3,1).
					if (c.r < 5 && c.g < 5 && c.b < 5) {
						tra.gameObject.GetComponent<Image> ().color = new Color (5.0f / 255.0f, 5.0f / 255.0f, 5.0f / 255.0f);
					} else if (c.r > 250 && c.g > 250 && c.b > 250) {
						tra.gameObject.GetComponent<Image> ().color = new Color (250.0f / 255.0f, 250.0f / 255.0f, 250.0f / 255.0f);
					} else {						
						tra.gameObject.GetComponent<Image> ().color = new Color (color.r / 255.0f, color.g / 255.0f, color.b / 255.0f, 1.0f);
					}					
				} 
			}
		} else {
			foreach (Transform tra in transform) {
				tra.gameObject.SetActive (false);
			}
		}
	}

	public void SetParent(ColorPickerController _parent)
	{
		parent = _parent;
	}

	/// <summary>
	/// Does nothing until SetParent has supplied a controller.
	/// </summary>
	public void Click()
	{		
		if (parent != null) 
		{
			parent.DisablePipette ();
			parent.ColorSelected (this.color);
			this.MarkSelected ();
		}
	}

	public Color32 GetColor()
	{
		return color;
	}

	public void MarkSelected()
	{		
		selected = true;		
		RectTransform t = GetComponent<RectTransform> ();
		t.localScale = new Vector3 (1.5f,1.5f,1.0f);
	}

	public void MarkDeselected()
	{		
		selected = false;
		RectTransform t = GetComponent<RectTransform> ();
		t.localScale = Vector3.one;
	}

	/// <summary>
	/// Converts the stored colour to HSV, advances the hue by 0.02 and wraps anything above 0.9 to
	/// 0.05, with full saturation and value. For example, 0.89 becomes 0.91, which wraps to 0.05.
	/// It overwrites the stored colour, so Click reports the current cycled colour.
	/// </summary>
	private Color32 NextColor()
	{
		float h,s,v;

		Color.RGBToHSV (color, out h, out s, out v);

		h = h + 0.02f;

		if (h > 0.9f) {
			h = 0.05f;
		}

		s = 1.0f;
		v = 1.0f;

		color = Przydasie.ColorToColor32(Color.HSVToRGB (h, s, v));

		return color;
	}

	void Update()
	{
		// Advances the magic hue only on even frames.
		if (Time.frameCount % 2 == 0) {
			if (IsMagic) {
				foreach (Transform tra in transform) {
					if (tra.gameObject.name == "Grafit") {
						tra.GetComponent<Image> ().color = NextColor ();
					} 
				}
			}
		}
	}
}
