/*
 * Drives a settings panel with three toggles backed by string PlayerPrefs values. Before the
 * toggles are read, any value other than ENABLED or DISABLED is replaced with ENABLED. Each change
 * handler logs an analytics event, writes and saves the preference, and calls back into a
 * ColoringController. SetParent must therefore precede Hide and the handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreenController : MonoBehaviour {

		
	
	//UI
	public Toggle MusicToggle;
	public Toggle ZoomToggle;
	public Toggle OldIconsToggle;

	public Image BackButtonImage;

	//parent and delegates
	ColoringController parent;
	
	//unity methods
	void Start ()
	{
		// Start and Show both refresh the toggles from the stored values, so the panel reflects
		// preferences changed elsewhere.
		UpdateToggles ();
	}
	void Update ()
	{
		
	}
	//visibility
	public void Show()
	{
		UpdateToggles ();
		transform.gameObject.SetActive (true);	
	}
	//initialize settingsscreencontroller
	public void SetParent(ColoringController _parent)
	{
		parent = _parent;
	}

	/// <summary>
	/// Notifies the parent before deactivating the panel.
	/// </summary>
	public void Hide()
	{
		parent.PlayClickSound ();
		parent.ProcessSettingsScreenClosed ();
		transform.gameObject.SetActive (false);

	}

	private void UpdateToggles()
	{
		InitPlayerPrefsIfNeeded ();

		MusicToggle.isOn = (PlayerPrefs.GetString (Config.MUSIC_PREF).Equals (Config.ENABLED));
		ZoomToggle.isOn = (PlayerPrefs.GetString (Config.ZOOMENABLED_PREF).Equals (Config.ENABLED));
		OldIconsToggle.isOn = (PlayerPrefs.GetString (Config.OLDICONS_PREF).Equals (Config.ENABLED));
	}
	/// <summary>
	/// An unset key fails both checks too, so a fresh install starts with all three options
	/// enabled.
	/// </summary>
	public void InitPlayerPrefsIfNeeded()
	{
		if ((!PlayerPrefs.GetString (Config.MUSIC_PREF).Equals (Config.ENABLED)) &&
		    (!PlayerPrefs.GetString (Config.MUSIC_PREF).Equals (Config.DISABLED))) {
			PlayerPrefs.SetString (Config.MUSIC_PREF, Config.ENABLED);
			PlayerPrefs.Save ();
		}

		if ((!PlayerPrefs.GetString (Config.ZOOMENABLED_PREF).Equals (Config.ENABLED)) &&
			(!PlayerPrefs.GetString (Config.ZOOMENABLED_PREF).Equals (Config.DISABLED))) {
			PlayerPrefs.SetString (Config.ZOOMENABLED_PREF, Config.ENABLED);
			PlayerPrefs.Save ();
		}

		if ((!PlayerPrefs.GetString (Config.OLDICONS_PREF).Equals (Config.ENABLED)) &&
			(!PlayerPrefs.GetString (Config.OLDICONS_PREF).Equals (Config.DISABLED))) {
			PlayerPrefs.SetString (Config.OLDICONS_PREF, Config.ENABLED);
			PlayerPrefs.Save ();
		}


	}

	/// <summary>
	/// Reads isOn as the new state. Besides saving it, this switches sound on the parent
	/// immediately.
	/// </summary>
	public void MusicChanged ()
	{	
		Debug.Log ("Music Changed to:" + MusicToggle.isOn);

		if (MusicToggle.isOn) {
			UnityEngine.Analytics.Analytics.CustomEvent("MusicEnabled");
			PlayerPrefs.SetString (Config.MUSIC_PREF, Config.ENABLED); 
			parent.EnableSound();
		} else {
			UnityEngine.Analytics.Analytics.CustomEvent("MusicDisabled");
			PlayerPrefs.SetString (Config.MUSIC_PREF, Config.DISABLED); 
			parent.DisableSound();
		}

		PlayerPrefs.Save ();
		parent.PlayClickSound ();
	}

	/// <summary>
	/// Only stores and reports the zoom choice; nothing in this class acts on it.
	/// </summary>
	public void ZoomChanged ()
	{	
		Debug.Log ("Zoom Changed to:" + ZoomToggle.isOn);
		if (ZoomToggle.isOn) {
			
			UnityEngine.Analytics.Analytics.CustomEvent("ZoomEnabled");
			// set PlayerPrefs to enabled
			PlayerPrefs.SetString (Config.ZOOMENABLED_PREF, Config.ENABLED); 
		} else {
			
			UnityEngine.Analytics.Analytics.CustomEvent("ZoomDisabled");
			// set PlayerPrefs to disabled
			PlayerPrefs.SetString (Config.ZOOMENABLED_PREF, Config.DISABLED); 
		}

		PlayerPrefs.Save ();
		parent.PlayClickSound ();
	}

	public void OldIconsChanged ()
	{	
		Debug.Log ("OldIcons Changed to:" + OldIconsToggle.isOn);
		// Swaps the back button sprite right away, as well as saving the choice.
		if (OldIconsToggle.isOn) {
			UnityEngine.Analytics.Analytics.CustomEvent("OldIconsEnabled");
			BackButtonImage.sprite = parent. MenuSpritesController.Undo_old;
			PlayerPrefs.SetString (Config.OLDICONS_PREF, Config.ENABLED); 
		} else {
			UnityEngine.Analytics.Analytics.CustomEvent("OldIconsDisabled");
			BackButtonImage.sprite = parent. MenuSpritesController.Undo_new;
			PlayerPrefs.SetString (Config.OLDICONS_PREF, Config.DISABLED); 
		}

		PlayerPrefs.Save ();
		parent.PlayClickSound ();
	}
	
}
