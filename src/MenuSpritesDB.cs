/*
 * Swaps the images of eight menu buttons between an old and a new sprite set, chosen by a saved
 * player preference. UpdateSprites reads the preference into useOldSprites, then asks GetSprite
 * for each button. GetSprite maps the button to its pair, and ReturnOldOrNew picks one by that
 * flag. Until UpdateSprites runs, the flag is false, so new sprites are returned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSpritesDB : MonoBehaviour {
	public Sprite Info_old, Info_new,Open_old,Open_new,Random_old,Random_new, Import_old,Import_new, Undo_old,Undo_new, Export_old,Export_new,Store_old,Store_new, Settings_old,Settings_new;
	public Image InfoButton,OpenButton, RandomButton,ImportButton,UndoButton,ExportButton,StoreButton,SettingsButton;

	private bool useOldSprites;

	public enum ButtonName {info,open,random,import,undo,export,store,settings};

	public bool AreOldSpritesInUse()
	{
		// Only an exact match with Config.ENABLED selects the old set; any other stored value
		// selects the new one.
		return PlayerPrefs.GetString(Config.OLDICONS_PREF).Equals(Config.ENABLED);
	}

	public Sprite GetSprite(ButtonName name)
	{
		switch (name)
		{
		case ButtonName.info:
			return ReturnOldOrNew(this.Info_old,this.Info_new);
		case ButtonName.open:
			return ReturnOldOrNew(this.Open_old,this.Open_new);
		case ButtonName.random:
			return ReturnOldOrNew(this.Random_old,this.Random_new);
		case ButtonName.import:
			return ReturnOldOrNew(this.Import_old,this.Import_new);
		case ButtonName.undo:
			return ReturnOldOrNew(this.Undo_old,this.Undo_new);
		case ButtonName.export:
			return ReturnOldOrNew(this.Export_old,this.Export_new);
		case ButtonName.store:
			return ReturnOldOrNew(this.Store_old,this.Store_new);
		case ButtonName.settings:
			return ReturnOldOrNew(this.Settings_old,this.Settings_new);
		// Only reached by values cast outside the enum, which get the info pair.
		default:
			return ReturnOldOrNew(this.Info_old,this.Info_new);
		}
	}

	public Sprite ReturnOldOrNew(Sprite oldSprite, Sprite newSprite)
	{
		if (this.useOldSprites)
		{
			return oldSprite;
		}
		else
		{
			return newSprite;
		}
	}

	public void UpdateSprites()
	{
		// The preference is cached here, so a later change shows only after the next call.
		this.useOldSprites = this.AreOldSpritesInUse();

		this.InfoButton.sprite = this.GetSprite(ButtonName.info);
		this.OpenButton.sprite = this.GetSprite (ButtonName.open);
		this.RandomButton.sprite = this.GetSprite (ButtonName.random);
		this.ImportButton.sprite = this.GetSprite (ButtonName.import);
		this.UndoButton.sprite = this.GetSprite (ButtonName.undo);
		this.ExportButton.sprite = this.GetSprite (ButtonName.export);
		this.SettingsButton.sprite = this.GetSprite (ButtonName.settings);
		this.StoreButton.sprite = this.GetSprite(ButtonName.store);
	}

}
