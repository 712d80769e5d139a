/*
 * Drives the colouring book end to end through the host's text commands (taps at screen points,
 * crayon and picker choices, clicks on named handlers, frames, pauses). It then checks the result
 * on the page texture, the game state, PlayerPrefs and the files in the test's data folder. Every
 * test starts in the base class's fresh folder, and a later Start in the same test finds what was
 * written there. Page pixels are reached through At, which maps a pixel of a 64x64 page to its
 * screen point, so the pixel checks assume a 64-wide page. Picker thumbnails appear over frames,
 * so several tests add a frame before picking one.
 */
using System.IO;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the colouring book, run from the example's start.</summary>
public class JobTests : BookTest
{
    /// <summary>
    /// Red is the colour of crayon 1, selected at start (palette entry 1 in the rule tests), and
    /// Blue that of crayon 7; Green only paints the coloured original in the easy-colouring test.
    /// </summary>
    static readonly Color32 Red = new Color32(231, 9, 65, 255);
    static readonly Color32 Green = new Color32(5, 160, 105, 255);
    static readonly Color32 Blue = new Color32(0, 100, 255, 255);

    /// <summary>Starts on a 64x64 page with a black line at x = 32, stored as the last page.</summary>
    void StartOnLinedPage()
    {
        // Start-up opens the stored last page when the file exists, as the second half of J01
        // checks, so a tap left of x = 32 fills exactly columns 0 to 31.
        File.WriteAllBytes(Path.Combine(Data, "last_coloring.png"), PageWithLine(64, 32));
        Start();
    }

    /// <summary>
    /// Child n of the crayon bar; child 1 is selected at start, and child 0 brings back the magic
    /// pencil in the easy-colouring test.
    /// </summary>
    ModelKredkiScript Crayon(int n) => book.Controller.ColorPickerListElementParent.GetChild(n).GetComponent<ModelKredkiScript>();

    /// <summary>
    /// The picker's list parent; its child count tells which step is shown: 5 levels, 14
    /// categories, or the thumbnails loaded so far.
    /// </summary>
    Transform Grid => book.Controller.PagesPickerListElementParent;

    [Fact]
    public void J01_StartUpStoresDefaultsStartsAdsFillsTheCrayonBarAndOpensAPage()
    {
        Start();

        // A first start writes ENABLED for music, zoom and old icons; the settings rule test shows
        // that values already stored are kept.
        foreach (string pref in new[] { Config.MUSIC_PREF, Config.ZOOMENABLED_PREF, Config.OLDICONS_PREF })
        {
            Assert.Equal(Config.ENABLED, PlayerPrefs.GetString(pref));
        }
        MenuSpritesDB menu = book.Controller.MenuSpritesController;
        Assert.Same(menu.Info_old, menu.InfoButton.sprite);
        Assert.True(book.Ads.bannerShown && book.Ads.interstitialStarted);
        Assert.Equal(137.5f, book.Controller.AdBackground.rect.height);
        Assert.Equal(93, book.Controller.ColorPickerListElementParent.childCount);
        Assert.True(Crayon(1).IsSelected);
        AssertColour(Red, book.SelectedColour());
        // With no stored last page the default page opens, 64 pixels wide.
        Assert.Equal(64, Page.width);
        Assert.Equal(GameState.COLORING, State);

        // Restarting in the same folder after storing a 20-pixel page shows the stored page wins
        // over the default: pixel (3, 5) lies on its black line at x = 3.
        File.WriteAllBytes(Path.Combine(Data, "last_coloring.png"), PageWithLine(20, 3));
        Start();
        Assert.Equal(20, Page.width);
        AssertColour(Black, Pixel(3, 5));
    }

    [Fact]
    public void J02_ATapFillsTheAreaBoundedByOutlinesWithASound()
    {
        StartOnLinedPage();
        // Taken before the tap, so the check below only needs an increase.
        int sounds = book.Sound.playCount;

        // At(10, 40) lies left of the line, so the fill covers columns 0 to 31 of every row, from
        // corner (0, 0) to (31, 63), and stops at the black column.
        Do("tap " + At(10, 40));

        AssertColour(Red, Pixel(0, 0));
        AssertColour(Red, Pixel(31, 63));
        AssertColour(Black, Pixel(32, 10));
        AssertColour(White, Pixel(33, 10));
        Assert.True(book.Sound.playCount > sounds);

        // Over the menu, off the page, and in the frames skipped after a fill, a tap changes nothing.
        Do("crayon 7", "tap 800 1700", "tap 800 100", "frame 3");
        AssertColour(White, Pixel(50, 10));
        // Fires LeanTouch directly, not through the host, at At(50, 10) spelled out: 31.5 + 18.5 =
        // 50 and 31.5 - 21.5 = 10, a point right of the line.
        var finger = new LeanFinger { ScreenPosition = new Vector2(540 + 18.5f * 16.875f, 780 - 21.5f * 16.875f) };
        LeanTouch.OnFingerDown(finger);
        LeanTouch.OnFingerTap(finger);
        AssertColour(Blue, Pixel(50, 10));
        // The same finger again, right after the blue fill, falls in the skipped frames, so crayon
        // 5 paints nothing and the area stays blue.
        Do("crayon 5");
        LeanTouch.OnFingerDown(finger);
        LeanTouch.OnFingerTap(finger);
        AssertColour(Blue, Pixel(50, 10));
    }

    [Fact]
    public void J03_ACrayonTapSelectsAndMarksItsColour()
    {
        Start();

        // Choosing a crayon selects it and scales it to 1.5 in height, and it puts the previously
        // selected crayon back to scale one.
        Do("crayon 7");

        AssertColour(Blue, book.SelectedColour());
        Assert.True(Crayon(7).IsSelected);
        Assert.Equal(1.5f, Crayon(7).transform.localScale.y);
        Assert.False(Crayon(1).IsSelected);
        Assert.Equal(Vector3.one, Crayon(1).transform.localScale);

        Do("crayon 42");
        AssertColour(new Color32(117, 172, 226, 255), book.SelectedColour());
    }

    [Fact]
    public void J04_UndoTakesFillsBackNewestFirst()
    {
        StartOnLinedPage();
        // Three fills: red and then blue on the left half, then blue on the right half, so each
        // undo must restore only the colour from before the newest fill.
        Do("tap " + At(10, 10), "crayon 7", "tap " + At(10, 10), "tap " + At(50, 10));

        // The newest fill, on the right, is undone first; the left half keeps its blue.
        Do("click Undo");
        AssertColour(White, Pixel(50, 10));
        AssertColour(Blue, Pixel(10, 10));
        Do("click Undo");
        AssertColour(Red, Pixel(10, 10));
        Do("click Undo");
        AssertColour(White, Pixel(10, 10));
    }

    [Fact]
    public void J05_ThePickerStepsFromLevelsToCategoriesToThumbnailsToAPage()
    {
        Start();
        // The picker's heading, which names the current step.
        Text label = book.Controller.PagesPicker.transform.GetChild(0).GetChild(0).GetComponent<Text>();

        Do("click OpenColoringPagesBrowserClick");
        Assert.Equal(GameState.COLORING_PAGES_BROWSER, State);
        Assert.Equal(5, Grid.childCount);
        Assert.Equal("Select the difficulty", label.text);

        // Level 1 lists 14 categories; the check below shows that its first one is medium_animals.
        Do("pick 1");
        Assert.Equal(14, Grid.childCount);
        Assert.Equal("Select a category", label.text);

        Do("pick 0");
        Assert.Equal("Select a page", label.text);
        // Thumbnails are added one per frame: one right after the pick, two after a frame, and
        // every page of the category after 100 more frames.
        Assert.Equal(1, Grid.childCount);
        Do("frame");
        Assert.Equal(2, Grid.childCount);
        Do("frame 100");
        int pages = new MyColoringPagesLibrary().Categories.First(c => c.Name == "medium_animals").Pages.Count;
        Assert.Equal(pages, Grid.childCount);

        // Back steps one level at a time: from thumbnails to categories, from categories to
        // levels, and from the levels out of the picker into colouring.
        Do("click ColoringPagesBrowser_BACK_Click");
        Assert.Equal(14, Grid.childCount);
        Do("click ColoringPagesBrowser_BACK_Click");
        Assert.Equal(5, Grid.childCount);
        Do("click ColoringPagesBrowser_BACK_Click");
        Assert.Equal(GameState.COLORING, State);
        Assert.False(book.Controller.PagesPicker.activeSelf);

        Texture before = Page;
        // The frame makes a second thumbnail exist, so pick 1 can open it; opening a page from the
        // picker counts towards the coloured pages.
        Do("click OpenColoringPagesBrowserClick", "pick 0", "pick 0", "frame", "pick 1");
        Assert.Equal(GameState.COLORING, State);
        Assert.False(book.Controller.PagesPicker.activeSelf);
        Assert.NotSame(before, Page);
        Assert.Equal(1, PlayerPrefs.GetInt(Config.PAGES_COLORED_PREFNAME));
    }

    [Fact]
    public void J06_EasyColouringTakesEachFillsColourFromTheColouredOriginal()
    {
        // A copy of the art in which the first precoloured animal has an outline and a coloured original.
        string art = Path.Combine(Data, "Resources");
        // Copies every art file with its relative path, so only the two files written below differ
        // from the shipped art. The copy lives in the data folder that Dispose deletes, and
        // Dispose also points Resources.folder back at the shipped art.
        foreach (string file in Directory.GetFiles(Resources.folder, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(art, Path.GetRelativePath(Resources.folder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // The outline is the lined page, and the coloured original is green left of x = 32 and
        // blue from there on, so a fill on each side takes a different colour.
        File.WriteAllBytes(Path.Combine(art, "BW", "easy_animals_02.bytes"), PageWithLine(64, 32));
        Texture2D colored = Picture(64, 64, (x, y) => x < 32 ? Green : Blue);
        File.WriteAllBytes(Path.Combine(art, "BW", "colored_easy_animals_02.bytes"), colored.EncodeToPNG());
        Resources.folder = art;
        Start();

        // Level 3, its first category and, after a frame, its first thumbnail open the page
        // written above, which selects the magic pencil by itself.
        Do("click OpenColoringPagesBrowserClick", "pick 3", "pick 0", "frame", "pick 0");

        ColorPickerController crayons = book.Controller.colorPickerController;
        Assert.True(crayons.IsMagicPencilSelected());
        // With the magic pencil, each fill takes the original's colour at that spot instead of a
        // crayon's.
        Do("tap " + At(10, 10), "tap " + At(50, 10));
        AssertColour(Green, Pixel(10, 10));
        AssertColour(Blue, Pixel(50, 10));

        Do("crayon 1");
        Assert.False(crayons.IsMagicPencilSelected());
        Do("crayon 0");
        Assert.True(crayons.IsMagicPencilSelected());
        // Opening a page from level 0 drops the magic pencil and selects crayon 1 again.
        Do("click OpenColoringPagesBrowserClick", "pick 0", "pick 0", "frame", "pick 0");
        Assert.False(crayons.IsMagicPencilSelected());
        Assert.True(Crayon(1).IsSelected);
    }

    [Fact]
    public void J07_PagesLeftAreSavedAsMyWorksAndReopenUnderTheirOwnName()
    {
        Start();
        // Colours the start page and then leaves it through the picker, which saves it as a
        // myworks file.
        Do("tap " + At(10, 10));
        Do("click OpenColoringPagesBrowserClick", "pick 0", "pick 0", "frame", "pick 0");
        string[] saved = Directory.GetFiles(Data, "myworks_*.png");
        Assert.Single(saved);
        // Waits so the next save is written later; My Works are listed newest first, and the
        // thumbnail order below relies on that.
        System.Threading.Thread.Sleep(20);
        // Leaving the page opened by pick 0 saves it under its resource name, so thumbnail 0 of
        // that category is easy_animals_01.
        Do("click OpenColoringPagesBrowserClick", "pick 0", "pick 0", "frame", "pick 1");
        Assert.True(File.Exists(Path.Combine(Data, "myworks_easy_animals_01.png")));

        // Level 4 lists My Works: after three frames both saves are shown, and pick 1, the older
        // save, is the start page with its red fill.
        Do("click OpenColoringPagesBrowserClick", "pick 4", "frame 3");
        Assert.Equal(2, Grid.childCount);
        Do("pick 1");
        AssertColour(Red, Pixel(10, 10));

        // Leaving easy_animals_02, opened by pick 1 above, saved it as well.
        Assert.True(File.Exists(Path.Combine(Data, "myworks_easy_animals_02.png")));

        // Painting the reopened work blue and pausing adds no new file: the work is written back
        // over its first save, saved[0].
        Do("crayon 7", "tap " + At(10, 10), "pause");
        Assert.Equal(3, Directory.GetFiles(Data, "myworks_*.png").Length);
        var reread = new Texture2D(1, 1);
        reread.LoadImage(File.ReadAllBytes(saved[0]));
        // 10 * 64 + 10 is pixel (10, 10) in the row-by-row, bottom-up pixel array.
        AssertColour(Blue, reread.GetPixels32()[10 * 64 + 10]);
    }

    [Fact]
    public void J08_RandomOpensARandomPageOnYesAndClosesOnNo()
    {
        Start();
        Texture first = Page;

        string output = Do("click RandomButtonClick");
        Assert.Contains("dialog: Open a random page? [No] [Yes]", output);
        Assert.Equal(GameState.DIALOG_OPENED, State);
        output = Do("dialog No");
        Assert.DoesNotContain("dialog:", output);
        Assert.Equal(GameState.COLORING, State);
        // No leaves the same texture object on the page.
        Assert.Same(first, Page);

        Do("click RandomButtonClick", "dialog Yes");
        Assert.Equal(GameState.COLORING, State);
        Assert.NotSame(first, Page);
        Assert.Equal(2, PlayerPrefs.GetInt(Config.RANDOMPAGES_COLORED_PREFNAME));
    }

    [Fact]
    public void J09_AnImportedPictureBecomesABlackAndWhitePage()
    {
        Start();
        // With storage permission off, importing shows an alert titled for storage access, the
        // permission ends up granted, and the page stays shown.
        Do("permission off", "click ImportOwnImageClicked");
        Assert.Equal("Storage access needed", PaperPlaneTools.Alert.shown.title);
        Assert.True(AndroidJavaObject.storagePermissionGranted);
        Assert.True(book.Controller.ColoringPageContainer.activeSelf);

        // A picker that hands back no picture leaves the page shown.
        Do("gallery " + Path.Combine(Data, "none.png"), "click ImportOwnImageClicked");
        Assert.True(book.Controller.ColoringPageContainer.activeSelf);

        // A grey gradient with a darker frame: the frame turns black, the gradient white.
        Texture2D picture = Picture(80, 60, (x, y) =>
        {
            // Grey runs from 100 at x = 0 to 179 at x = 79; the frame is the rectangle x 20..60, y
            // 15..45, drawn at half that grey.
            byte grey = (byte)(100 + x);
            bool frame = (x == 20 || x == 60) && y >= 15 && y <= 45 || (y == 15 || y == 45) && x >= 20 && x <= 60;
            return frame ? new Color32((byte)(grey / 2), (byte)(grey / 2), (byte)(grey / 2), 255) : new Color32(grey, grey, grey, 255);
        });
        string path = Path.Combine(Data, "picture.png");
        File.WriteAllBytes(path, picture.EncodeToPNG());

        Do("gallery " + path, "click ImportOwnImageClicked");

        Assert.True(book.Controller.ColoringPageContainer.activeSelf);
        Assert.Equal(80, Page.width);
        // Pixel (20, 30) is frame, grey 60 against about 120 around it, and turns black. Pixels
        // (10, 30) at 110 and (40, 30) at 140 are plain gradient and turn white, although the
        // gradient spans many greys.
        AssertColour(Black, Pixel(20, 30));
        AssertColour(White, Pixel(10, 30));
        AssertColour(White, Pixel(40, 30));
        // Every pixel must be pure black or pure white, checked on the red and blue channels.
        Assert.All(Page.GetPixels32(), p => Assert.True(p.r == p.b && (p.r == 0 || p.r == 255)));
        Do("pause");
        // Pausing saves the import under a numeric name with the _import suffix.
        Assert.Matches(@"myworks_\d+_import\.png$", Directory.GetFiles(Data, "myworks_*_import.png").Single());
    }

    [Fact]
    public void J10_ExportSavesThePageIntoTheGalleryAndBlinks()
    {
        Start();
        // Exporting without permission writes nothing, not even the Gallery folder.
        Do("permission off", "click ExportImageClick");
        Assert.False(Directory.Exists(Path.Combine(Data, "Gallery")));

        // After the permission is back, the red fill must show in the export; its first pixel, (0,
        // 0), is reached by the fill started at (10, 10).
        Do("permission on", "tap " + At(10, 10), "click ExportImageClick");

        var exported = new Texture2D(1, 1);
        Assert.True(exported.LoadImage(File.ReadAllBytes(Directory.GetFiles(Path.Combine(Data, "Gallery"), "*.png").Single())));
        AssertColour(Red, exported.GetPixels32()[0]);
        Assert.Equal(new[] { "Blink" }, book.ExportBlink.triggers);
    }

    [Fact]
    public void J11_RemovingAdsFailsUnpaidAndUnlocksWhenPaid()
    {
        Start();
        // Unless the next purchase is set to pay, Yes ends in the failure dialog, stores nothing
        // and keeps the banner.
        Assert.Contains("dialog: Remove all ads? [No, thanks] [Yes]", Do("click StoreClicked"));
        Assert.Contains("dialog: The purchase did not go through. [Close]", Do("dialog Yes"));
        Assert.Equal("", PlayerPrefs.GetString(Config.PURCHASED_PREFNAME));
        Assert.True(book.Ads.bannerShown);
        // A restore that finds no purchase reports the same failure in the status.
        Do("dialog Close", "click Purchaser.RestorePurchases");
        Assert.Contains("The purchase did not go through.", book.Status());

        // Makes UnityPurchasing pay the next purchase.
        UnityPurchasing.payNextPurchase = true;
        Do("dialog Close", "click StoreClicked");
        Assert.Contains("dialog: Thank you! The ads are gone. [Close]", Do("dialog Yes"));
        // A paid purchase stores the unlock key, hides the banner and its background, and marks
        // the shared context as unlocked.
        Assert.Equal(Config.PURCHASED_KEY, PlayerPrefs.GetString(Config.PURCHASED_PREFNAME));
        Assert.False(book.Ads.bannerShown);
        Assert.False(book.Controller.AdBackground.gameObject.activeSelf);
        Assert.True(ContextSingleton.Instance.IsUnlockPurchased);
    }

    [Fact]
    public void J12_SettingsShowStoreAndApplyTheirValues()
    {
        StartOnLinedPage();
        // The pinch comes first so that hiding the settings can be seen to reset the zoom.
        Do("pinch 2", "click SettingsButtonClicked");
        SettingsScreenController settings = book.Settings;
        Assert.True(settings.MusicToggle.isOn && settings.ZoomToggle.isOn && settings.OldIconsToggle.isOn);

        Do("set MusicToggle off", "set ZoomToggle off", "set OldIconsToggle off");
        Assert.Equal(Config.DISABLED, PlayerPrefs.GetString(Config.MUSIC_PREF));
        Assert.Equal(Config.DISABLED, PlayerPrefs.GetString(Config.ZOOMENABLED_PREF));
        Assert.Equal(Config.DISABLED, PlayerPrefs.GetString(Config.OLDICONS_PREF));
        // While the settings are open the zoom stays at 2; it resets to 1 only on Hide.
        Assert.Equal(2f, book.Controller.image.transform.localScale.x);

        Do("click SettingsScreen.Hide");
        Assert.Equal(GameState.COLORING, State);
        Assert.False(settings.gameObject.activeSelf);
        Assert.Equal(1f, book.Controller.image.transform.localScale.x);
        MenuSpritesDB menu = book.Controller.MenuSpritesController;
        // Turning old icons off switches every menu icon to the new sprites, including those on
        // the info, picker and settings screens.
        Assert.Same(menu.Settings_new, menu.SettingsButton.sprite);
        Assert.Same(menu.Store_new, book.Info.StoreIcon.sprite);
        Assert.Same(menu.Undo_new, book.Controller.PagesPickerBackButton.sprite);
        Assert.Same(menu.Undo_new, settings.BackButtonImage.sprite);
        int sounds = book.Sound.playCount;
        Do("tap " + At(10, 10));
        AssertColour(Red, Pixel(10, 10));
        // With music off, a fill plays no sound.
        Assert.Equal(sounds, book.Sound.playCount);
    }

    [Fact]
    public void J13_PinchZoomsBetweenHalfAndFiveAndDragPansWithinTheScreen()
    {
        Start();
        Transform page = book.Controller.image.transform;

        Do("pinch 2");
        Assert.Equal(2f, page.localScale.x);
        Do("drag 100 -50");
        Assert.Equal(100f, page.localPosition.x);
        Assert.Equal(-50f, page.localPosition.y);
        // x is held at 1080 here. At scale 0.5 below, the same pan reads 270, a quarter of it,
        // just as 0.5 is a quarter of 2.
        Do("drag 5000 0");
        Assert.Equal(1080f, page.localPosition.x);
        // Pinches are clamped: a factor of 100 stops at 5, and 0.001 stops at 0.5.
        Do("pinch 100");
        Assert.Equal(5f, page.localScale.x);
        Do("pinch 0.001");
        Assert.Equal(0.5f, page.localScale.x);

        // A touch that began over the menu neither pans nor zooms.
        Do("tap 540 1700", "drag -100 0", "pinch 2");
        // Scale and position keep their values from before, 0.5 and 270.
        Assert.Equal(0.5f, page.localScale.x);
        Assert.Equal(270f, page.localPosition.x);

        // With zoom disabled in the settings, hiding them resets the scale to 1 and the position
        // to 0, and later pinches and drags do nothing.
        Do("click SettingsButtonClicked", "set ZoomToggle off", "click SettingsScreen.Hide", "tap " + At(10, 10), "pinch 2", "drag 100 0");
        Assert.Equal(1f, page.localScale.x);
        Assert.Equal(0f, page.localPosition.x);
    }

    [Fact]
    public void J14_TheArrowAndATopSwipeShowAndHideTheMenu()
    {
        Start();
        Image arrow = book.Controller.ColorPickerStrzalkaSprite;

        // The arrow hides the menu and turns 180 degrees.
        Do("click ShowHideMenuButtonClick");
        Assert.False(book.MenuAnimator.bools["IsMenuVisible"]);
        Assert.Equal(180f, arrow.transform.localEulerAngles.z);

        // A swipe that starts mid-screen is ignored. One that starts in the top band at y = 1800
        // shows the menu when it moves down and hides it when it moves up.
        Do("swipe 540 1000 0 -300");
        Assert.False(book.MenuAnimator.bools["IsMenuVisible"]);
        Do("swipe 540 1800 0 -300");
        Assert.True(book.MenuAnimator.bools["IsMenuVisible"]);
        Assert.Equal(0f, arrow.transform.localEulerAngles.z);
        Do("swipe 540 1800 0 300");
        Assert.False(book.MenuAnimator.bools["IsMenuVisible"]);
    }

    [Fact]
    public void J15_TheInfoScreenHidesThePageUntilClosed()
    {
        Start();
        ScrollRect text = book.Info.GetComponentInChildren<ScrollRect>();
        // Scrolls away from the top so that opening the screen can be seen to reset it to 1.
        text.verticalNormalizedPosition = 0.3f;

        Do("click ShowInfoScreen");
        Assert.Equal(GameState.INFO_SCREEN_PRESENTED, State);
        Assert.Equal(1f, text.verticalNormalizedPosition);
        // The info screen hides the menu bar, the page and the crayon bar; closing it restores all
        // three.
        Assert.False(book.Controller.menuBar.activeSelf || book.Controller.ColoringPageContainer.activeSelf || book.Controller.ColorPicker.activeSelf);

        Do("click CloseInfoScreen");
        Assert.Equal(GameState.COLORING, State);
        Assert.False(book.Info.gameObject.activeSelf);
        Assert.True(book.Controller.menuBar.activeSelf && book.Controller.ColoringPageContainer.activeSelf && book.Controller.ColorPicker.activeSelf);
    }

    [Fact]
    public void J16_TheRgbPickerAndThePipetteChooseTheColour()
    {
        StartOnLinedPage();
        // The RGB picker opens with its sliders on the selected colour, here red at 231.
        Do("tap " + At(10, 10), "click RGBColorPickerRequested");
        Assert.Equal(GameState.COLOR_PICKER, State);
        Assert.Equal(231f, book.ColorCreator.RedSlider.value);

        // Leaving through the back handler discards the slider values.
        Do("set RedSlider 10", "set GreenSlider 20", "set BlueSlider 30", "click ColoringPagesBrowser_BACK_Click");
        Assert.Equal(GameState.COLORING, State);
        AssertColour(Red, book.SelectedColour());

        // Accept applies the values, deselects the crayons and closes the creator.
        Do("click RGBColorPickerRequested", "set RedSlider 10", "set GreenSlider 20", "set BlueSlider 30", "click RGBColorPicker.AcceptClicked");
        AssertColour(new Color32(10, 20, 30, 255), book.SelectedColour());
        Assert.False(Crayon(1).IsSelected);
        Assert.False(book.ColorCreator.gameObject.activeSelf);

        // The pipette takes the colour under the tap and reselects the crayon of that colour, here
        // crayon 1 for the red left half.
        Do("click RGBColorPickerRequested", "click RGBColorPicker.PipetteClicked");
        Assert.Equal(GameState.PIPETTE_ENABLED, State);
        Do("tap " + At(10, 10));
        Assert.Equal(GameState.COLORING, State);
        AssertColour(Red, book.SelectedColour());
        Assert.True(Crayon(1).IsSelected);

        // On the black line the pipette gives (1, 1, 1), and off the page, at 540 100, it gives
        // ALMOSTBLACK.
        Do("click RGBColorPickerRequested", "click RGBColorPicker.PipetteClicked", "tap " + At(32, 10));
        AssertColour(new Color32(1, 1, 1, 255), book.SelectedColour());
        Do("click RGBColorPickerRequested", "click RGBColorPicker.PipetteClicked", "tap 540 100");
        AssertColour(Przydasie.ALMOSTBLACK, book.SelectedColour());

        // Choosing a crayon while the pipette waits returns to colouring.
        Do("click RGBColorPickerRequested", "click RGBColorPicker.PipetteClicked", "crayon 7");
        Assert.Equal(GameState.COLORING, State);
    }

    [Fact]
    public void J17_TheRatingPromptShowsOnceAfterTenPages()
    {
        // More than the ten pages in the test's name, stored before Start.
        PlayerPrefs.SetInt(Config.PAGES_COLORED_PREFNAME, 11);
        PlayerPrefs.Save();
        Start();

        // The random button then shows the rating prompt instead of its own dialog, and it marks
        // the prompt as asked.
        Assert.Contains("rating prompt", Do("click RandomButtonClick"));
        Assert.Equal(GameState.DIALOG_OPENED, State);
        Assert.Equal(Config.YES, PlayerPrefs.GetString(Config.RATING_ASKED_PREFNAME));
        // After 30 frames the star animation has reached the fifth star, now green.
        Do("frame 30");
        Assert.Same(book.Controller.GreenStar, book.Controller.LoveMeStar5.sprite);

        Do("click RateMe");
        Assert.Equal(Config.MARKET_RATING_URL, Application.openedURL);
        Assert.Equal(Config.YES, PlayerPrefs.GetString(Config.RATING_QUESTION_RESPONSE_PREFNAME));
        Assert.Contains(Config.EVENT_POSITIVE_RATING, Analytics.events);
        Assert.False(book.Controller.LoveMeContainer.activeSelf);

        // The prompt is shown once: the next click gets the normal random-page dialog.
        Assert.Contains("Open a random page?", Do("click RandomButtonClick"));
    }

    [Fact]
    public void J17_NoClosesTheRatingPrompt()
    {
        // Set without Save, unlike the test above, and the prompt still appears on the next
        // action.
        PlayerPrefs.SetInt(Config.PAGES_COLORED_PREFNAME, 11);
        Start();

        // The prompt interrupts the opening of the picker; DoNotRateMe closes it, stays in
        // colouring and opens no URL.
        Do("click OpenColoringPagesBrowserClick", "click DoNotRateMe");

        Assert.Equal(GameState.COLORING, State);
        Assert.False(book.Controller.PagesPicker.activeSelf);
        Assert.Equal(Config.NO, PlayerPrefs.GetString(Config.RATING_QUESTION_RESPONSE_PREFNAME));
        Assert.Contains(Config.EVENT_NEGATIVE_RATING, Analytics.events);
        Assert.Null(Application.openedURL);
    }

    [Fact]
    public void J18_EscapeStepsBackOrQuitsByState()
    {
        Start();
        // Escape in the picker steps back to the list of levels and then out to colouring; in the
        // settings and the info screen it closes them.
        Do("click OpenColoringPagesBrowserClick", "pick 0", "escape 3");
        Assert.Equal(5, Grid.childCount);
        Do("escape");
        Assert.Equal(GameState.COLORING, State);
        Do("click SettingsButtonClicked", "escape 2");
        Assert.False(book.Settings.gameObject.activeSelf);
        Do("click ShowInfoScreen", "escape");
        Assert.False(book.Info.gameObject.activeSelf);
        Assert.False(Application.quitRequested);

        // Only an escape in plain colouring requests a quit.
        Do("escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J19_PausingSavesThePageWhichTheNextStartReloads()
    {
        Start();
        // Pause saves the page as the only myworks file, and the next Start in the same folder
        // opens it again with its red fill.
        Do("tap " + At(10, 10), "pause");

        Assert.Single(Directory.GetFiles(Data, "myworks_*.png"));
        Start();
        AssertColour(Red, Pixel(10, 10));
    }

    [Fact]
    public void J20_APageChangeAfter120SecondsShowsAnInterstitial()
    {
        Start();
        // A page change right after start shows no interstitial; after frame 3600 the next change
        // shows one.
        Do("click RandomButtonClick", "dialog Yes");
        Assert.Equal(0, book.Ads.interstitialsShown);

        Do("frame 3600", "click RandomButtonClick", "dialog Yes");
        Assert.Equal(1, book.Ads.interstitialsShown);
    }
}
