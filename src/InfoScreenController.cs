using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info screen's legend of the menu icons. It shows the same icon set as the menu.
/// </summary>
public class InfoScreenController : MonoBehaviour
{
    public Image InfoIcon, OpenIcon, RandomIcon, ImportIcon, UndoIcon, ExportIcon, StoreIcon, SettingsIcon;

    public void UpdateSprites(MenuSpritesDB sprites)
    {
        InfoIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.info);
        OpenIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.open);
        RandomIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.random);
        ImportIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.import);
        UndoIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.undo);
        ExportIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.export);
        StoreIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.store);
        SettingsIcon.sprite = sprites.GetSprite(MenuSpritesDB.ButtonName.settings);
    }
}
