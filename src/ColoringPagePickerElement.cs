/*
 * Drives one entry in a coloring page picker: it shows a sprite on its child named Obrazek, shows
 * or hides the Ramka frame, and passes clicks and pointer-down events on to one handler each. Each
 * setter replaces the previous handler rather than adding another.
 */
using UnityEngine;
using UnityEngine.UI;


public class ColoringPagePickerElement : MonoBehaviour {

    public Image Ramka;

    public delegate void OnClicked();
	public OnClicked OnClickedHandler;

	public delegate void MyOnPointerDown();
	public MyOnPointerDown OnPointerDownHandler;

	void Start () {
      
    }

	void Update () {
	}

	public void SetSprite(Sprite s) {
		for(int i=0; i<transform.childCount; ++i) {
			GameObject go = transform.GetChild(i).gameObject;
			// Only direct children are searched, and every child with this exact name gets the
			// sprite.
			if (go.name.Equals("Obrazek")) {
					go.GetComponent<Image>().sprite = s;
			}
		}
		RectTransform rt = GetComponent<RectTransform>();

		rt.localScale = Vector3.one;
		rt.localPosition = Vector3.zero;
		// Resets scale and local position each time a sprite is set, then places the element at
		// anchored position (100,100).
		rt.anchoredPosition = new Vector2(100,100);
	}

	public void HideRamka() {
        Ramka.gameObject.SetActive(false);
    }

    public void ShowRamka() {
        Ramka.gameObject.SetActive(true);
    }

    public void SetListener(OnClicked handler) {
      OnClickedHandler = handler;
    }

    /// <summary>
    /// Does nothing when no handler has been set.
    /// </summary>
    public void Click() {
      if (OnClickedHandler != null)
			OnClickedHandler();
    }

	public void SetOnPointerDownListener(MyOnPointerDown handler) {
		OnPointerDownHandler = handler;
	}

	public void PointerDown() {
		if (OnPointerDownHandler != null)
			OnPointerDownHandler();
	}
}
