/*
 * Runs a tap-to-fill coloring screen in Unity. It loads a page texture (the last saved page, a
 * random or named resource, an imported picture or a saved work) and shows it in a RawImage. On a
 * tap it converts the screen point to pixel coordinates, flood-fills that area with the selected
 * color and pushes the replaced color onto an undo stack. A single GameState field decides which
 * input is honored: dialogs, the page browser, settings and the info screen move it away from
 * COLORING and restore it on close, usually setting touchSkipFrame so that taps right after are
 * ignored for a few frames. Setup is split between Start, which resizes and applies settings, and
 * the first Update, which loads the purchase status, starts ads, creates the color picker
 * controller and loads the first page; Update also applies pinch zoom and drag panning.
 */
using Lean.Touch;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.CrashLog;
using UnityEngine.UI;

public class ColoringController : MonoBehaviour
{
    /// <summary>
    /// Lower and upper bounds for the pinch zoom factor that Update applies to the image.
    /// </summary>
    public static float MIN_SCALE = 0.5f;
    public static float MAX_SCALE = 5f;
    public static Vector3 NOWHERE = new Vector3(4096f, 4096f, 0f);
    /// <summary>
    /// Set from the music preference in HandleSettingsChanges and by EnableSound/DisableSound;
    /// PlayClickSound plays nothing while it is false.
    /// </summary>
    private bool soundsEnabled = false;
    public RectTransform AdBackground;
    public Animator ExportBlinkAnimator;
    public RGBColorCreatorController RGBColorPicker;
    public AudioSource SoundSystem;
    public SettingsScreenController SettingsScreen;
    public MenuSpritesDB MenuSpritesController;
    public Purchaser PurchaserObject;
    public WebGLImageImportScript WebGLImportScript;
    /// <summary>
    /// Mode flag checked by the tap, finger-down, swipe, zoom, Escape and button handlers; only
    /// COLORING (and PIPETTE_ENABLED for taps) lets touches change the page.
    /// </summary>
    private GameState state;
    public ImportAnImagePlugin ImportObject;
    /// <summary>
    /// Source of pages for InitWithRandomColoringPage.
    /// </summary>
    private ColoringPageLibrary library = new MyColoringPagesLibrary();
    /// <summary>
    /// The page being colored; it stays null until the first page is loaded, which
    /// OnApplicationPause checks before saving.
    /// </summary>
    private DrawableTextureContainer drawableTextureContainer;
    /// <summary>
    /// Colored reference version of the current page, set only by NewPrecoloredPageSelected and set
    /// back to null by the other page loaders; Color reads fill colors from it when the magic
    /// pencil is selected.
    /// </summary>
    private DrawableTextureContainer precoloredSource;
    public bool SceneIsRunningInLandscapeMode = false;
    private LocalFilesController localFilesController = new LocalFilesController();
    /// <summary>
    /// Name under which the current work is saved to My Works; each page change saves under the old
    /// name first and only then replaces it.
    /// </summary>
    private string myWorksFileName = string.Empty;
    /// <summary>
    /// Fill color used by Color; it is changed through ChangeColor, by the pipette and, in magic
    /// pencil mode, per tap from precoloredSource.
    /// </summary>
    private Color32 selectedColor;
    public RectTransform InfoScreen;
    public InfoScreenController InfoScreenControlerObject;
    public AdsEngine AdsEngine;
    /// <summary>
    /// Drag deltas are collected until their length exceeds MinimalDragDelta; once a drag has moved
    /// the image, later nonzero deltas are applied at once. Example: deltas (2,2) then (2,2): after
    /// the first the length is 2.83, not above 4, so nothing moves; after the second the sum (4,4)
    /// has length 5.66 and the image moves by (4,4).
    /// </summary>
    private bool WasDragLastFrame = false;
    private Vector2 AccumulatedDragDelta = Vector2.zero;
    private float MinimalDragDelta = 4f;

    /// <summary>
    /// Current zoom factor, kept between MIN_SCALE and MAX_SCALE and reset to 1 on every page load
    /// and when zoom is switched off.
    /// </summary>
    private float scale = 1f; 
    public RawImage image;
    public GameObject menuBar; 
    public Canvas canvas;

    public GameObject ColoringPageContainer;

    public ColoringPagePickerElement PagesPickerListElementPrefab;
    public Transform PagesPickerListElementParent;
    public ScrollRect PagesPickerScrollRect; 
    public GameObject PagesPicker;

    private ColoringPagePickerController coloringPagePickerController;

    public Sprite PagesPickerDifficultyLabel;
    public Sprite PagesPickerCategoriesLabel;
    public Sprite PagesPickerImageLabe;
    public Image PagesPickerBackButton;

    public Sprite[] ListOfHeaderSprites;

    public GameObject ColorPicker;

    public ColorPickerController colorPickerController;

    public ModelKredkiScript ColorPickerElementPrefab;

    public ScrollRect ColorPickerScrollRect;

    public Transform ColorPickerListElementParent;

    public Image ColorPickerStrzalkaSprite;

    public RectTransform ShowHideMenuButton;

    /// <summary>
    /// Toggled only by ShowHideMenuButtonClick; the finger-down menu boundary and the swipe start
    /// area both depend on it.
    /// </summary>
    private bool isMenuVisible = true;

    private bool isZoomEnabled = true;

    public Camera MyCamera;

    /// <summary>
    /// Each entry holds a tapped point and the color it had before the fill; Undo refills from that
    /// point with the old color. InitWithTexture replaces the stack with an empty one, so undo
    /// history never crosses pages.
    /// </summary>
    public Stack<UndoStackElement> UndoStack = new Stack<UndoStackElement>();

    /// <summary>
    /// Set on each finger down in COLORING or PIPETTE_ENABLED; while true, taps are ignored and
    /// zoom and pan are not applied, so gestures that start on the menu or palette do not touch the
    /// page.
    /// </summary>
    private bool touchStartedOverMenu = false;

    public Animator MenuAndCrayonsAnimator;

    /// <summary>
    /// Local position of the image captured at page load; FixImageLocationToKeepItOnScreen uses it
    /// as the center of the allowed pan area.
    /// </summary>
    private Vector3 imagePositionAfterReset = new Vector3();

    /// <summary>
    /// While above zero, taps are ignored; Update lowers it by one per frame, so a value of 5
    /// blocks taps for about five frames.
    /// </summary>
    private int touchSkipFrame = 0; 

    /// <summary>
    /// False until RunOnFirstFrame has run; Update calls RunOnFirstFrame while it is false.
    /// </summary>
    private bool RunOnFirstFrameCompleted = false;

    public GameObject ExportButton; 

    /// <summary>
    /// Page loads and zoom reset enable the AspectRatioFitter and set this flag; the next Update
    /// switches the fitter off again, so it sizes the image for one frame only.
    /// </summary>
    private bool NeedToDisableAutoFitter = true;


    public LocalFilesController LocalFilesController
    {
        get
        {
            return localFilesController;
        }
    }

    public GameState GetCurrentGameState()
    {
        return state;
    }

    public GameObject LoveMeContainer;

    public Image LoveMeStar1;
    public Image LoveMeStar2;
    public Image LoveMeStar3;
    public Image LoveMeStar4;
    public Image LoveMeStar5;
    public Sprite GreenStar;
    public Sprite BlankStar;
    /// <summary>
    /// Lights the five rating stars one after another, pauses five steps, blanks stars 2 to 5 and
    /// lights them again; the break ends the loop after one pass. With waitTime 0.2: star 1 at 0 s,
    /// star 5 at 0.8 s, stars 2 to 5 blank at 1.8 s and are all lit again by 2.6 s.
    /// </summary>
    IEnumerator WaitAndShowGreenStar(float waitTime)
    { 
        while (true)
        {
            LoveMeStar1.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar2.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar3.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar4.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar5.sprite = GreenStar;
            
            yield return new WaitForSeconds(waitTime*5);
            LoveMeStar2.sprite = BlankStar;
            LoveMeStar3.sprite = BlankStar;
            LoveMeStar4.sprite = BlankStar;
            LoveMeStar5.sprite = BlankStar;
            
            yield return new WaitForSeconds(waitTime);
            LoveMeStar2.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar3.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar4.sprite = GreenStar;
            yield return new WaitForSeconds(waitTime);
            LoveMeStar5.sprite = GreenStar;
            
            break;
        }
    }

    /// <summary>
    /// Returns true only when the colored-pages count is above the configured threshold and the
    /// rating question has not yet been asked. The asked flag is saved before the panel appears, so
    /// the panel shows at most once; callers stop their own action when this returns true.
    /// </summary>
    public bool ShowLoveMeContainerWhenAppropriate()
    {
        int ColoredPages = PlayerPrefs.GetInt(Config.PAGES_COLORED_PREFNAME);
        if (ColoredPages > Config.ASK_FOR_RATING_AFTER_X_PAGES)
        {
            if (PlayerPrefs.GetString(Config.RATING_ASKED_PREFNAME).Equals(Config.YES) == false)
            {
                PlayerPrefs.SetString(Config.RATING_ASKED_PREFNAME, Config.YES);
                PlayerPrefs.Save();

                state = GameState.DIALOG_OPENED;
                StartCoroutine(WaitAndShowGreenStar(0.2f));
                LoveMeContainer.SetActive(true);
                
                return true;
            }
            return false;
        }
        return false;

    }
    /// <summary>
    /// Stores the positive answer, closes the panel, blocks taps for a few frames so the closing
    /// tap does not fill the page, then opens the store rating page.
    /// </summary>
    public void RateMe()
    {
        PlayerPrefs.SetString(Config.RATING_QUESTION_RESPONSE_PREFNAME, Config.YES);
        PlayerPrefs.Save();
        Analytics.CustomEvent(Config.EVENT_POSITIVE_RATING);
        touchSkipFrame = 5;
        LoveMeContainer.SetActive(false);

        state = GameState.COLORING;

        Application.OpenURL(Config.MARKET_RATING_URL);
    }

    /// <summary>
    /// Same as RateMe but stores the negative answer and opens no page.
    /// </summary>
    public void DoNotRateMe()
    {
        PlayerPrefs.SetString(Config.RATING_QUESTION_RESPONSE_PREFNAME, Config.NO);
        PlayerPrefs.Save();
        Analytics.CustomEvent(Config.EVENT_NEGATIVE_RATING);
        touchSkipFrame = 5;
        LoveMeContainer.SetActive(false);
        state = GameState.COLORING;
    }

    public void DisablePipette()
    {
        RGBColorPicker.DisablePipette();
    }

    /// <summary>
    /// Caps the frame rate at 30 and starts crash reporting before any Start method runs.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 30;
        CrashReporting.Init("YOUR_CRASHLOG_APP_ID", string.Empty, string.Empty);
    }

    /// <summary>
    /// Moving to SETTINGS_SCREEN_PRESENTED blocks coloring input and makes Escape hide the settings
    /// screen.
    /// </summary>
    public void SettingsButtonClicked()
    {
        PlayClickSound();
        state = GameState.SETTINGS_SCREEN_PRESENTED;
        SettingsScreen.SetParent(this);
        SettingsScreen.Show();
    }

    public void ProcessSettingsScreenClosed()
    {
        state = GameState.COLORING;
        HandleSettingsChanges();
    }

    /// <summary>
    /// Reapplies stored settings. Zoom counts as off when the preference contains the DISABLED
    /// value; turning it off resets scale and position state the same way a page load does. Sound
    /// is on only when the music preference exactly equals ENABLED, so any other or missing value
    /// turns it off. The back button sprites follow the old or new sprite set.
    /// </summary>
    private void HandleSettingsChanges()
    {
        if(PlayerPrefs.GetString(Config.ZOOMENABLED_PREF).Contains(Config.DISABLED))
        {
            isZoomEnabled = false;
            NeedToDisableAutoFitter = true;
            scale = 1f;
            image.rectTransform.localScale = Vector3.one;
            image.GetComponent<AspectRatioFitter>().enabled = true;
        }
        else
        {
            isZoomEnabled = true;
        }

        MenuSpritesController.UpdateSprites();
        InfoScreenControlerObject.UpdateSprites(MenuSpritesController);
        if(MenuSpritesController.AreOldSpritesInUse())
        {
            PagesPickerBackButton.sprite = MenuSpritesController.Undo_old;
            SettingsScreen.BackButtonImage.sprite = MenuSpritesController.Undo_old;
        }
        else
        {
            PagesPickerBackButton.sprite = MenuSpritesController.Undo_new;
            SettingsScreen.BackButtonImage.sprite = MenuSpritesController.Undo_new;
        }

        if (PlayerPrefs.GetString(Config.MUSIC_PREF).Equals(Config.ENABLED))
        {
            soundsEnabled = true;
        }
        else
        {
            soundsEnabled = false;
        }
    }

    void WebGLAwake()
    {
    }

    /// <summary>
    /// When the app is paused, the current page is written both as the last coloring page and as a
    /// My Works image; nothing is saved before the first page exists.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            Debug.Log("OnApplicationPause(" + pauseStatus + "), saving file");
            if (localFilesController != null && drawableTextureContainer != null)
            {
                localFilesController.SaveLastColoringPage(drawableTextureContainer.getTexture());
                localFilesController.SaveMyWorksImage(drawableTextureContainer.getTexture(), myWorksFileName);
            }
        }
        else
        {
            Debug.Log("OnApplicationPause(" + pauseStatus + ")");
        }
    }

    void WebGLOnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Applies settings here; purchase status, ads and the first page are loaded in RunOnFirstFrame
    /// on the first Update.
    /// </summary>
    void Start ()
    {
        ScreenResizer resizer = new ScreenResizer(canvas, this);
        resizer.Resize();

        RunOnFirstFrameCompleted = false;

        SettingsScreen.InitPlayerPrefsIfNeeded();
        HandleSettingsChanges();
    }

    /// <summary>
    /// Loads the colored version of the page as precoloredSource (not converted to black and
    /// white), enables easy coloring, then loads the outline page under ResourceName.
    /// Texture2D.LoadImage resizes the 1x1 texture to the decoded image size.
    /// </summary>
    public void NewPrecoloredPageSelected(ColoringPage p)
    {
        Przydasie.RecordPageSelection();

        colorPickerController.EnableEasyColoring();
        TextAsset textAsset = Resources.Load("BW/" + p.ColoredResourceName) as TextAsset;

        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(textAsset.bytes);
        precoloredSource = new DrawableTextureContainer(texture, false, true);

        touchSkipFrame = 5;
        InitWithNamedResource(p.ResourceName, false);
        HideColoringPagesPicker();
    }

    public void WebGLImportOwnImageClicked()
    {
        PlayClickSound();
        ImportOwnImageClicked();
    }

    /// <summary>
    /// Hides the browser and the page, then asks the plugin for a picture; the callback reads the
    /// chosen file and passes the texture, or null, to ImportOwnImageWhenTextureIsLoaded.
    /// </summary>
    public void ImportOwnImageClicked()
    {
        Przydasie.RecordPageSelection();

        PlayClickSound();
        HideColoringPagesPicker();
        ColoringPageContainer.SetActive(false);
        if (!ImportObject.RequestAnImage("import.png", (filename) =>
        {
            Debug.Log("Filename:" + filename);
            Texture2D texture = null;
            // If the file does not exist, the texture stays null and the page container is shown
            // again.
            if (File.Exists(filename) == true)
            {
                byte[] bytes = File.ReadAllBytes(filename);
                texture = new Texture2D(16, 16);
                texture.LoadImage(bytes);
            }
            ImportOwnImageWhenTextureIsLoaded(texture);
        }))
        {
            // Without storage permission no picture was asked for, so the page is shown again.
            ColoringPageContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing without a Purchaser. Both dialog buttons return to COLORING and block taps;
    /// only Yes sets the purchase callback and starts buying.
    /// </summary>
    public void StoreClicked()
    {
        PlayClickSound();

        if (PurchaserObject == null)
            return;

        state = GameState.DIALOG_OPENED;
        UI.Dialogs.uDialog dialog = Przydasie.GetWellSizedDialog();
        dialog.SetThemeImageSet(UI.Dialogs.eThemeImageSet.RoundedEdges);
        dialog.SetContentText(I2.Loc.ScriptLocalization.ZZ_RemoveAds);
        dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_NoThanks, (dlg) =>
        {
            PlayClickSound();

            //bandazek - one frame klick pass-trough, because 2 dialogs one after another pass one click fluently
            touchSkipFrame = 5;

            state = GameState.COLORING;
            dlg.Close();
        });
        dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_Yes, (dlg) =>
        {
            PlayClickSound();

            //bandazek - one frame klick pass-trough, because 2 dialogs one after another pass one click fluently
            touchSkipFrame = 5;
            
            state = GameState.COLORING;
            dlg.Close();
            
            PurchaserObject.OnPurchase = new OnPurchase(OnPurchase);
            PurchaserObject.BuyNonConsumable();
        });
        dialog.Show(true);
    }

    /// <summary>
    /// On success the unlock is stored in the shared context and in PlayerPrefs, so
    /// LoadPurchaseStatus finds it on later starts, and the ads and ad background are hidden. On
    /// failure only a message is shown.
    /// </summary>
    void OnPurchase(bool success)
    {
        if (success == true)
        {
            UI.Dialogs.uDialog dialog = Przydasie.GetWellSizedDialog();
            dialog.SetContentText(I2.Loc.ScriptLocalization.ZZ_PurchaseSuccess);
            dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_Close, (dlg) =>
            {
                PlayClickSound();
                dlg.Close();
            });
            dialog.Show(true);

            ContextSingleton.Instance.IsUnlockPurchased = true;
            PlayerPrefs.SetString(Config.PURCHASED_PREFNAME, Config.PURCHASED_KEY);
            PlayerPrefs.Save();

            AdsEngine.HideAds();
            if (AdBackground!=null)
            {
                AdsEngine.HideAdBackground(AdBackground);
            }
        }
        else
        {
            UI.Dialogs.uDialog dialog = Przydasie.GetWellSizedDialog();
            dialog.SetContentText(I2.Loc.ScriptLocalization.ZZ_PurchaseFailure);
            dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_Close, (dlg) =>
            {
                PlayClickSound();
                dlg.Close();
            });
            dialog.Show(true);
        }
    }

    /// <summary>
    /// The unlock counts as bought only when the stored string equals PURCHASED_KEY; any other
    /// value, including a missing one, clears the flag.
    /// </summary>
    void LoadPurchaseStatus()
    {
        if (PlayerPrefs.GetString(Config.PURCHASED_PREFNAME) == Config.PURCHASED_KEY)
        {
            ContextSingleton.Instance.IsUnlockPurchased = true;
            Debug.Log("Unlock Purchased");

            AdsEngine.HideAds();
            if (AdBackground != null)
            {
                AdsEngine.HideAdBackground(AdBackground);
            }
        }
        else
        {
            Debug.Log("Unlock not Purchased");
            ContextSingleton.Instance.IsUnlockPurchased = false;
        }
    }

    /// <summary>
    /// A null texture only brings the page container back. Otherwise the current work is saved
    /// under its old name, and the import gets a new name from the current UTC tick count plus
    /// "_import", so each import is saved separately. It is then converted to black and white and
    /// shown with easy coloring off.
    /// </summary>
    public void ImportOwnImageWhenTextureIsLoaded(Texture2D tex)
    {
        if (tex == null)
        {
            ColoringPageContainer.SetActive(true);
        }
        else
        {
            SaveMyWorksPageBeingLeft("ImportOwnImageClicked");

            myWorksFileName = System.DateTime.UtcNow.Ticks + "_import";
            InitWithTexture(tex, true, true);
            image.texture = drawableTextureContainer.getTexture();
            ColoringPageContainer.SetActive(true);
            colorPickerController.DisableEasyColoring();
        }
    }

    /// <summary>
    /// Runs once, from the first Update. The completed flag is set before the rest runs, so a later
    /// exception does not cause a retry every frame. The color picker controller is created here,
    /// so methods that use it depend on this having run.
    /// </summary>
    private void RunOnFirstFrame()
    {
        LoadPurchaseStatus();
        RunOnFirstFrameCompleted = true;
        // Without the unlock, landscape gets only interstitials, while portrait also gets a banner
        // with a resized background; with the unlock, the ad background is hidden.
        if (ContextSingleton.Instance.IsUnlockPurchased == false)
        {
            if (SceneIsRunningInLandscapeMode == true )
            {
                AdsEngine.StartWithInterstitialOnly();
            }
            else
            {
                AdsEngine.StartWithBannerAndInterstitial();
                if (AdBackground != null)
                {
                    AdsEngine.ResizeAdBackground(AdBackground);
                }
            }
        }
        else
        {
            if (AdBackground != null)
            {
                AdsEngine.HideAdBackground(AdBackground);
            }
        }

        colorPickerController = new ColorPickerController(this);

        // Selects palette entry 1 through the picker controller, so a color is chosen before the
        // first tap.
        colorPickerController.FakeColorClick(1);

        // Load errors are logged and the texture stays null, so the app falls back to a random
        // page. A saved page is shown as it is, without black-and-white conversion.
        Texture2D texture = null;
        try
        {
            texture = localFilesController.LoadLastColoringPage();
        }
        catch(System.Exception e)
        {
            Debug.Log("LoadLastColoring failed:\n" + e.Message + "\n" + e);
        }

        if (texture != null)
        {
            InitWithTexture(texture, false, false);
            Debug.Log("InitWithTexture: " + texture.width + "x" + texture.height);
        }
        else
        {
            InitWithRandomColoringPage(); 
        }
		// Added once, since this method runs once. Only vertical swipes in COLORING count, and
		// only when they start in the top 10% of the screen, or the top 20% while the menu is
		// visible (Unity screen y grows upward). Example: height 1920 with the menu visible gives
		// a limit of 1536. A downward swipe shows a hidden menu; an upward swipe hides a visible
		// one.
		LeanTouch.OnFingerSwipe += (obj)=>{
            if (this.state == GameState.COLORING)
            {
                float xAbs = Math.Abs(obj.SwipeDelta.x);
                float yAbs = Math.Abs(obj.SwipeDelta.y);

                if (xAbs > yAbs)
                {
                    //Horizontal Swipe
                    return;
                }

                float heighToClick = 0.90f;
                if ( isMenuVisible )
                {
                    heighToClick = 0.80f;
                }
                if (obj.StartScreenPosition.y > (Screen.height * heighToClick))
                {
					if(obj.SwipeDelta.y<0 && isMenuVisible== false)
					{
						ShowHideMenuButtonClick();
					}
					if(obj.SwipeDelta.y>0 && isMenuVisible==true)
						ShowHideMenuButtonClick();
                }
            }
		};
	}

    /// <summary>
    /// Sets DIALOG_OPENED so coloring input stops; the Close button goes back to COLORING and
    /// blocks taps for a few frames.
    /// </summary>
    private void MessageBox(string msg)
    {
        state = GameState.DIALOG_OPENED;
        UI.Dialogs.uDialog dialog = Przydasie.GetWellSizedDialog();
        dialog.SetThemeImageSet(UI.Dialogs.eThemeImageSet.RoundedEdges);
        dialog.SetContentText(msg);
        dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_Close, (dlg) =>
        {
            PlayClickSound();

            //bandazek - one frame klick pass-trough, because 2 dialogs one after another pass one click fluently
            touchSkipFrame = 5;

            state = GameState.COLORING;
            dlg.Close();
        });
    }

    /// <summary>
    /// Same dialog setup without a title and without touching state or touchSkipFrame.
    /// </summary>
    public void ShowMessageWithoutChangingAppState(string msg)
    {
        UI.Dialogs.uDialog dialog = Przydasie.GetWellSizedDialog();
        dialog.SetShowTitle(false);
        dialog.SetThemeImageSet(UI.Dialogs.eThemeImageSet.RoundedEdges);
        dialog.SetContentText(msg);
        dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_Close, (dlg) =>
        {
            PlayClickSound();
            dlg.Close();
        });
    }

    /// <summary>
    /// Works in portrait only. Each toggle turns the arrow by 180 degrees and drives the animator
    /// bool, keeping the arrow direction in step with isMenuVisible.
    /// </summary>
    public void ShowHideMenuButtonClick()
    {
        if (SceneIsRunningInLandscapeMode == false)
        {
            if (isMenuVisible == true)
            {
                ColorPickerStrzalkaSprite.rectTransform.Rotate(new Vector3(0, 0, 180));
                MenuAndCrayonsAnimator.SetBool("IsMenuVisible", false);
            }
            else
            {
                ColorPickerStrzalkaSprite.rectTransform.Rotate(new Vector3(0, 0, 180));
                MenuAndCrayonsAnimator.SetBool("IsMenuVisible", true);
            }

            isMenuVisible = !isMenuVisible;
        }
    }

    /// <summary>
    /// Keeps the RGB picker and the fill color in step.
    /// </summary>
    public void ChangeColor(Color32 _color)
    {
        RGBColorPicker.ChangeColor(_color);
        selectedColor = _color;
    }

    /// <summary>
    /// COLOR_PICKER blocks coloring and makes the back button cancel the picker.
    /// </summary>
    public void RGBColorPickerRequested()
    {
        state = GameState.COLOR_PICKER;
        RGBColorPicker.EnablePicker(selectedColor);
    }

    public void SetState(GameState _state)
    {
        state = _state;
    }

    /// <summary>
    /// The rating prompt takes precedence over this action. In COLORING it asks for confirmation;
    /// both buttons return to COLORING and block taps, and only Yes loads a random page.
    /// </summary>
    public void RandomButtonClick()
    {
        if ((state == GameState.COLORING) && ShowLoveMeContainerWhenAppropriate())
        {
            return;
        }
        
        if (state == GameState.COLORING)
        {
            PlayClickSound();
            state = GameState.DIALOG_OPENED;
            UI.Dialogs.uDialog dialog = Przydasie.GetWellSizedDialog();

            dialog.SetThemeImageSet(UI.Dialogs.eThemeImageSet.RoundedEdges);
            dialog.SetContentText(I2.Loc.ScriptLocalization.ZZ_OpenRandom);
            dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_No, (dlg) =>
            {
                PlayClickSound();
                state = GameState.COLORING;
                //bandazek - one frame klick pass-trough, because 2 dialogs one after another pass one click fluently
                touchSkipFrame = 5;
                dlg.Close();
            });
            dialog.AddButton(I2.Loc.ScriptLocalization.ZZ_Yes, (dlg) =>
            {
                PlayClickSound();
                state = GameState.COLORING;
                //bandazek - one frame klick pass-trough, because 2 dialogs one after another pass one click fluently
                touchSkipFrame = 5;
                InitWithRandomColoringPage();
                dlg.Close();
            });
        }
    }

    /// <summary>
    /// The rating prompt takes precedence. A new picker controller is created on each opening;
    /// Update drives it while it exists.
    /// </summary>
    public void OpenColoringPagesBrowserClick()
    {
        if ((state == GameState.COLORING) && ShowLoveMeContainerWhenAppropriate())
        {
            return;
        }

        if (state == GameState.COLORING)
        {
            PlayClickSound();
            state = GameState.COLORING_PAGES_BROWSER;

            PagesPicker.SetActive(true);
            coloringPagePickerController = new ColoringPagePickerController(this);
        }
    }

    /// <summary>
    /// Works only in COLORING. The page is saved as a PNG through the plugin only if storage
    /// permission is granted; without permission nothing is saved and no message is shown. An
    /// exception is shown in a message box, and the export button blinks only after a reported
    /// successful save.
    /// </summary>
    public void ExportImageClick()
    {
        if (state == GameState.COLORING)
        {
            PlayClickSound();
            bool saveDone = false;
            try
            {
                if(PlrenvatiaUnityPlugins.IsStoragePermissionGranted()==true)
                {
                    saveDone = PlrenvatiaUnityPlugins.SaveTexture("", "", drawableTextureContainer.getTexture().EncodeToPNG(), "ColoringPage", "ColoringPage");
                }
            }
            catch (System.Exception e)
            {
                MessageBox("Something went wrong.\n" + e.ToString());
            }

            if(saveDone==true)
            {
                ExportBlinkAnimator.SetTrigger("Blink");
            }
        }
    }

    void WEBGLExportImage()
    {
        StartCoroutine(WEBGLUploadPNG());
    }
    /// <summary>
    /// Both coroutines yield once and end without doing anything else.
    /// </summary>
    IEnumerator WEBGLUploadPNG()
    {
        yield return false;
    }
    IEnumerator WEBGLDeletePNG(string filename)
    {
        yield return false;
    }

    /// <summary>
    /// The same back button closes the page browser or cancels the RGB color picker, depending on
    /// the state.
    /// </summary>
    public void ColoringPagesBrowser_BACK_Click()
    {
        if (state == GameState.COLORING_PAGES_BROWSER)
        {
            coloringPagePickerController.BackClick();
        }
        if (state == GameState.COLOR_PICKER)
        {
            RGBColorPicker.CancelClicked();
        }
    }

    public void HideColoringPagesPicker()
    {
        state = GameState.COLORING;
        PagesPicker.SetActive(false);
    }

    /// <summary>
    /// Clears the colored reference, loads the chosen outline page, hides the browser and turns
    /// easy coloring off; taps are blocked so the selecting tap does not fill the new page.
    /// </summary>
    public void NewColoringPageSelected(string resourceName)
    {
        touchSkipFrame = 5;
        precoloredSource = null;
        InitWithNamedResource(resourceName, false);
        HideColoringPagesPicker();
        colorPickerController.DisableEasyColoring();
    }

    /// <summary>
    /// Random picks never have a colored reference, so easy coloring is switched off; the null
    /// check covers the case where the picker controller does not exist yet.
    /// </summary>
    private void InitWithRandomColoringPage()
    {
        Przydasie.RecordRandomPageSelection();

        precoloredSource = null;
        if(colorPickerController!=null)
        {
            colorPickerController.DisableEasyColoring();
        }
        
        ColoringPage randomPage = library.RandomPage();
        InitWithNamedResource(randomPage.ResourceName, true);
    }

    /// <summary>
    /// Only picks that are not random are recorded as page selections here. Without the unlock, an
    /// interstitial is requested on each page load once more than 120 seconds have passed since the
    /// app started (Time.time). The page is read from Resources under BW/ and converted to pure
    /// black and white without the Bradley option.
    /// </summary>
    private void InitWithNamedResource(string resourceName, bool isARandomPick)
    {
        if(!isARandomPick)
        {
            Przydasie.RecordPageSelection();
        }

        // The current work is saved under its old name before myWorksFileName is replaced. Save
        // errors are only logged so that switching pages still goes ahead.
        if (drawableTextureContainer != null)
        {
            SaveMyWorksPageBeingLeft("InitWithNamedResource");
        }

        myWorksFileName = resourceName;

        if (ContextSingleton.Instance.IsUnlockPurchased == false)
        {
            float appTimeInSeconds = Time.time;

            if (appTimeInSeconds > 120)
            {
                AdsEngine.ShowInterstitial();
            }
        }

        TextAsset textAsset = Resources.Load("BW/" + resourceName) as TextAsset;

        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(textAsset.bytes);
        InitWithTexture(texture, true, false);
    }

    /// <summary>
    /// Saves the current page under its My Works name. Errors are only logged, so that the page
    /// change that calls this still goes ahead.
    /// </summary>
    private void SaveMyWorksPageBeingLeft(string caller)
    {
        try
        {
            localFilesController.SaveMyWorksImage(drawableTextureContainer.getTexture(), myWorksFileName);
        }
        catch (System.Exception e)
        {
            Debug.Log("SaveMyWorksImage failed on " + caller + ":\n" + e.Message + "\n" + e.InnerException);
        }
    }

    /// <summary>
    /// Resets zoom, builds the drawable container, matches the fitter aspect ratio to the texture
    /// and works out the scale between container and image. It also replaces, not adds to, the tap
    /// and finger-down handlers, so they always capture the current page's size and scale, and it
    /// clears undo history.
    /// </summary>
    private void InitWithTexture(Texture2D tex, bool convertToPureBW, bool useBradleyForBW)
    {
        NeedToDisableAutoFitter = true;
        scale = 1f;
        image.rectTransform.localScale = Vector3.one;
        image.GetComponent<AspectRatioFitter>().enabled = true;

        if (convertToPureBW == true)
        {
            drawableTextureContainer = new DrawableTextureContainer(tex, true, useBradleyForBW);
        }
        else
        {
            drawableTextureContainer = new DrawableTextureContainer(tex, false, useBradleyForBW);
        }
        image.texture = drawableTextureContainer.getTexture();
        float imageWidth = tex.width;
        float imageHeight = tex.height;
        AspectRatioFitter ratioFitter = image.GetComponent<AspectRatioFitter>();
        ratioFitter.aspectRatio = imageWidth / imageHeight;

        // Ratios of container size to image size. Example: container 1080x1500 and image 2048x1536
        // give 0.527 and 0.977, so the scale is 0.527; a 512x512 image gives 2.11 and 2.93, so the
        // scale is 2.11. Every branch ends with the smaller ratio.
        float widthAllowed = ColoringPageContainer.GetComponent<RectTransform>().rect.size.x / imageWidth;
        float heightAllowed = ColoringPageContainer.GetComponent<RectTransform>().rect.size.y / imageHeight;

        //image fitting 
        float initialImageScale = 1;
        if (widthAllowed < 1 && heightAllowed < 1)
        {
            initialImageScale = Math.Min(heightAllowed, widthAllowed);
        }
        else if (widthAllowed < 1)
        {
            initialImageScale = widthAllowed;
        }
        else if (heightAllowed < 1)
        {
            initialImageScale = heightAllowed;
        }
        else
        {
            initialImageScale = Math.Min(heightAllowed, widthAllowed);
        }

		// Tap handler: ignored outside the image rect, in other states, for touches that started
		// over the menu, and while touchSkipFrame is above zero.
		LeanTouch.OnFingerTap = (obj) => 
        {
            Vector2 Coords;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(image.GetComponent<RectTransform>(), obj.ScreenPosition, MyCamera, out Coords))
            {
                return;
            }
            if (this.state == GameState.COLORING || this.state == GameState.PIPETTE_ENABLED)
            {
                if (this.touchStartedOverMenu == false)
                {
                    if (touchSkipFrame == 0)
                    {
                        Vector2 coords;
                        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(image.GetComponent<RectTransform>(), obj.ScreenPosition, MyCamera, out coords))
                        {
                            return;
                        }
                        // Maps the local point in the image rect to texture pixels: divide by the
                        // fit scale, then shift by half the image size. Example: local (-100, 50)
                        // with scale 0.5 on a 2048x1536 image gives (-200, 100), then pixel (824,
                        // 868).
                        coords /= initialImageScale;
                        coords.x += imageWidth / 2;
                        coords.y += imageHeight / 2;

                        if (this.state == GameState.COLORING)
                        {
                            this.Color((int)coords.x, (int)coords.y);
                            // Blocks taps for three frames after a fill so one touch does not fill
                            // twice.
                            this.touchSkipFrame = 3;
                        }
                        else
                        {
                            // A pipette tap picks the color, switches the pipette off and returns
                            // to COLORING.
                            if (this.state == GameState.PIPETTE_ENABLED)
                            {
                                PickColorFromImage((int)coords.x, (int)coords.y);
                                RGBColorPicker.DisablePipette();
                                this.state = GameState.COLORING;
                            }
                        }

                        Debug.Log("Click in pixels:" + coords);
                    }
                }
            }
        };

        // Decides whether a touch started over the menu. In portrait the menu bar and palette sit
        // at the top, so the boundary is the screen height minus their scaled heights (only the
        // palette while the menu is hidden). Example: height 1920, bar 150, palette 200, scale
        // factor 1.5 gives 1395, and touches above it count. In landscape they sit on the left and
        // touches with x below their scaled widths count.
        LeanTouch.OnFingerDown = (obj) => {
            if (this.state == GameState.COLORING || this.state == GameState.PIPETTE_ENABLED)
            {
                if (SceneIsRunningInLandscapeMode == false)
                {
                    float boundary = Screen.height - menuBar.GetComponent<RectTransform>().rect.height * canvas.scaleFactor - ColorPicker.GetComponent<RectTransform>().rect.height * canvas.scaleFactor;
                    if (!isMenuVisible)
                    {
                        boundary = Screen.height - ColorPicker.GetComponent<RectTransform>().rect.height * canvas.scaleFactor;
                    }
                    if(obj.ScreenPosition.y > boundary)
                    {
                        touchStartedOverMenu = true;
                    }
                    else
                    {
                        touchStartedOverMenu = false;
                    }
                }
                else
                {
                    float boundary = menuBar.GetComponent<RectTransform>().rect.width * canvas.scaleFactor + ColorPicker.GetComponent<RectTransform>().rect.width * canvas.scaleFactor;
                    if (!isMenuVisible)
                    {
                        boundary = menuBar.GetComponent<RectTransform>().rect.width * canvas.scaleFactor;
                    }
                    if(obj.ScreenPosition.x < boundary)
                    {
                        touchStartedOverMenu = true;
                    }
                    else
                    {
                        touchStartedOverMenu = false;
                    }
                }
            }
		};

        // Records the fitted position as the pan center, starts empty undo history and enables
        // coloring.
        this.imagePositionAfterReset = this.image.transform.localPosition;
        UndoStack = new Stack<UndoStackElement>();
        state = GameState.COLORING;
	}

    /// <summary>
    /// Copies the pixel color into the selection, palette and RGB picker; pure black becomes
    /// (1,1,1). Points outside the image select ALMOSTBLACK.
    /// </summary>
    public void PickColorFromImage(int x, int y)
    {
        if (drawableTextureContainer.IsInImageBounds(x, y) == true)
        {
            try
            {
                Color32 newColor = drawableTextureContainer.getPixelColor(x, y);
                if (newColor.r == 0 && newColor.g == 0 && newColor.b == 0)
                {
                    newColor.r = newColor.g = newColor.b = 1;
                }
                this.ChangeColor(newColor);
                this.colorPickerController.FakeColorClickAtColor(newColor);
                this.RGBColorPicker.ChangeColor(newColor);
            }
            catch (IndexOutOfRangeException e)
            {
                Debug.Log("Exception: " + e);
            }
        }
        else
        {
            this.ChangeColor(Przydasie.ALMOSTBLACK);
            this.RGBColorPicker.ChangeColor(Przydasie.ALMOSTBLACK);
        }
    }

    /// <summary>
    /// Flood-fills from a pixel. In magic pencil mode with a colored reference, the fill color is
    /// taken from the same pixel of that reference, which relies on both textures having the same
    /// size. Tapping an area that already has the fill color returns without an undo entry.
    /// Otherwise the tap point and its old color are pushed, and the click sound plays only when
    /// the fill reports a change.
    /// </summary>
    public void Color(int x, int y)
    {
        if (drawableTextureContainer.IsInImageBounds(x, y))
        {
            try
            {
                if (precoloredSource != null && colorPickerController.IsMagicPencilSelected())
                {
                    this.selectedColor = precoloredSource.getPixelColor(x, y);
                }

                Color32 pixelColor = drawableTextureContainer.getPixelColor(x, y);

                if (Przydasie.SameColor(pixelColor, this.selectedColor) == true)
                {
                    return;
                }

                bool filled = drawableTextureContainer.PaintBucketTool(x, y, this.selectedColor);
                if (filled)
                {
                    PlayClickSound();
                }
                image.texture = drawableTextureContainer.getTexture();
                UndoStack.Push(new UndoStackElement(x, y, pixelColor));
            }
            catch (IndexOutOfRangeException e)
            {
                Debug.Log("Exception: " + e);
            }
        }
    }

    /// <summary>
    /// Random pitch between 0.7 and 1.6 varies repeated clicks.
    /// </summary>
    public void PlayClickSound()
    {
        if (soundsEnabled && SoundSystem != null)
        {
            SoundSystem.pitch = 1 + UnityEngine.Random.Range(-0.3f, 0.6f);
            SoundSystem.Play();
        }
    }

    /// <summary>
    /// Only in COLORING: filling again from the stored point with the stored old color restores the
    /// last filled area, one step per call.
    /// </summary>
    public void Undo()
    {
        if (state == GameState.COLORING)
        {
            if (UndoStack.Count > 0)
            {
                PlayClickSound();
                UndoStackElement undoElement = UndoStack.Pop();
                drawableTextureContainer.PaintBucketTool(undoElement.x, undoElement.y, undoElement.color);
                image.texture = drawableTextureContainer.getTexture();
            }
        }
    }

    /// <summary>
    /// The file is loaded before the current work is saved, then the page name is derived from the
    /// file name, and the work is shown without conversion and with easy coloring off.
    /// </summary>
    public void LoadMyWorksFile(string filename)
    {
        Debug.Log("LoadMyWorksFile('" + filename + "')");
        touchSkipFrame = 5;
        precoloredSource = null;
        Texture2D tex = localFilesController.LoadImage(filename);
        // The page being left is saved under its old name, as on the other page changes.
        SaveMyWorksPageBeingLeft("LoadMyWorksFile");
        myWorksFileName = localFilesController.ConvertFilenameToPageName(filename);
        InitWithTexture(tex, false, false);
        HideColoringPagesPicker();
        colorPickerController.DisableEasyColoring();
    }

    void Update()
    {
        // The checks follow each other without else: in COLORING, Escape quits; in the other
        // listed states it closes that screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (state == GameState.COLORING)
            {
                Application.Quit();
            }

            if (state == GameState.COLORING_PAGES_BROWSER)
            {
                coloringPagePickerController.BackClick();
            }

            if (state == GameState.SETTINGS_SCREEN_PRESENTED)
            {
                SettingsScreen.Hide();
            }

            if (state == GameState.INFO_SCREEN_PRESENTED)
            {
                CloseInfoScreen();
            }
        }

        if (!RunOnFirstFrameCompleted)
        {
            RunOnFirstFrame();
        }

        if (this.coloringPagePickerController != null)
        {
            this.coloringPagePickerController.Update();
        }

        // Turns the fitter off one frame after a page load or zoom reset, once it has sized the
        // image.
        if (NeedToDisableAutoFitter)
        {
            image.GetComponent<AspectRatioFitter>().enabled = false;
            NeedToDisableAutoFitter = false;
        }

        //prevent a clending effect while returning from page browser or the exitScreen, when space bar touch is still active
        if (this.touchSkipFrame > 0)
        {
            this.touchSkipFrame--;
        }

        // Zoom and pan apply only in COLORING, with zoom enabled and the touch not started over
        // the menu.
        if (this.state == GameState.COLORING && this.isZoomEnabled == true && this.touchStartedOverMenu == false)
        {
			if (LeanTouch.PinchScale != 1.0f)
			{
                // Pinch scale multiplies the zoom, clamped to [0.5, 5]. Example: 4.8 * 1.1 = 5.28
                // becomes 5. Taps are blocked for three frames so a pinch does not also fill.
                scale *= LeanTouch.PinchScale;
                scale = Mathf.Min(MAX_SCALE, scale);
                scale = Mathf.Max(MIN_SCALE, scale);
                image.transform.localScale = new Vector3(scale, scale, scale);
                FixImageLocationToKeepItOnScreen();
                this.touchSkipFrame = 3;
            }
            if (LeanTouch.DragDelta != Vector2.zero)
            {
                AccumulatedDragDelta += LeanTouch.DragDelta;
                if (this.WasDragLastFrame == true || AccumulatedDragDelta.magnitude > MinimalDragDelta)
                {
                    Vector3 pos = image.rectTransform.localPosition;
                    pos.x += AccumulatedDragDelta.x;
                    pos.y += AccumulatedDragDelta.y;
                    image.rectTransform.localPosition = pos;
                    FixImageLocationToKeepItOnScreen();

                    AccumulatedDragDelta = Vector2.zero;
                    this.WasDragLastFrame = true;
                }
                else
                {
                    Debug.Log("Drag skipped");
                }
            }
            else
            {
                this.WasDragLastFrame = false;
            }
        }
    }

    /// <summary>
    /// Keeps the image center within half the scaled image size of its fitted position on each
    /// axis. Example: rect width 1000 at scale 2 allows x within ±1000 of the reference; at 0.5
    /// only ±250. The position is written back only if it was clamped.
    /// </summary>
    private void FixImageLocationToKeepItOnScreen()
    {
        Vector3 currentPosition = image.rectTransform.localPosition;
        bool cameraChanged = false;

        var referencePointX = this.imagePositionAfterReset.x;
        var leftBound = referencePointX - image.rectTransform.rect.width * scale / 2;
        var rightBound = referencePointX + image.rectTransform.rect.width * scale / 2;

        if (currentPosition.x > rightBound)
        {
            currentPosition.x = rightBound;
            cameraChanged = true;
        }
        if (currentPosition.x < leftBound)
        {
            currentPosition.x = leftBound;
            cameraChanged = true;
        }

        var referencePointY = this.imagePositionAfterReset.y;
        var lowerBound = referencePointY - image.rectTransform.rect.height * scale / 2;
        var upperBound = referencePointY + image.rectTransform.rect.height * scale / 2;

        if (currentPosition.y > upperBound)
        {
            currentPosition.y = upperBound;
            cameraChanged = true;
        }
        if (currentPosition.y < lowerBound)
        {
            currentPosition.y = lowerBound;
            cameraChanged = true;
        }
        if(cameraChanged==true)
        {
            image.rectTransform.localPosition = currentPosition;
        }
    }

    /// <summary>
    /// Restores the menu, page and palette hidden by ShowInfoScreen and blocks taps so the closing
    /// tap does not fill the page.
    /// </summary>
    public void CloseInfoScreen()
    {
        PlayClickSound();
        touchSkipFrame = 5;

        InfoScreen.gameObject.SetActive(false);
        menuBar.SetActive(true);
        ColoringPageContainer.gameObject.SetActive(true);
        ColorPicker.SetActive(true);
        state = GameState.COLORING;
    }

    public void ShowInfoScreen()
    {
        PlayClickSound();
        state = GameState.INFO_SCREEN_PRESENTED;

        InfoScreen.gameObject.SetActive(true);
        // Setting this to 1 scrolls the info text back to the top each time it opens.
        InfoScreen.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;

        menuBar.SetActive(false);
        ColoringPageContainer.gameObject.SetActive(false);
        ColorPicker.SetActive(false);
    }

    /// <summary>
    /// Changes only the runtime flag; HandleSettingsChanges sets it again from the stored music
    /// preference.
    /// </summary>
    public void DisableSound()
    {
        soundsEnabled = false;
    }

    public void EnableSound()
    {
        soundsEnabled = true;
    }
}
