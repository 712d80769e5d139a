// The example host: it does the engine's part for the colouring book. It builds the scene as the
// engine would load it, wired to the real classes of src/, runs frames, and hands the user's
// commands to the scripts as button presses, touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Lean.Touch;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the built scene's main parts for the commands and for Status; the fields stay null until
/// Start has run Build.
/// </summary>
public class Book
{
    /// <summary>A tap holds the finger down this many frames before it lifts.</summary>
    const int TapFrames = 6;
    /// <summary>
    /// Looked up once for all Books; the flags match only an instance field that is not public,
    /// which SelectedColour reads.
    /// </summary>
    static readonly FieldInfo SelectedColor =
        typeof(ColoringController).GetField("selectedColor", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Build also puts each of these into the controller's own fields, so the host and the scripts
    /// hold the same objects.
    /// </summary>
    public ColoringController Controller;
    public SettingsScreenController Settings;
    public RGBColorCreatorController ColorCreator;
    public InfoScreenController Info;
    public AdsEngine Ads;
    public Purchaser Purchaser;
    public AudioSource Sound;
    public Animator MenuAnimator;
    public Animator ExportBlink;

    /// <summary>
    /// Builds the scene in an empty engine on a portrait phone screen, 1080x1920 at 440 dpi, and runs
    /// its first frames, which open a page.
    /// </summary>
    public static Book Start(string dataPath)
    {
        PlayerLoop.Reset();
        // The folder and the path are ready before Build, so no component made there sees another
        // path.
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        // Also set before Build; at 440 dpi the AdsEngine here gives the ad background 50 * 440 /
        // 160 = 137.5 of height.
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 440;
        var book = new Book();
        book.Build();
        // Build runs no frame itself, so every reference is wired before any component's frame
        // code runs.
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        return book;
    }

    void Build()
    {
        // The canvas covers the screen; a child's localPosition is measured from its parent's centre.
        Canvas canvas = Add<Canvas>("Canvas", null, 540, 960, 1080, 1920);
        // With the canvas centred at (540, 960), its children span y from -960 at the bottom to
        // 960 at the top.
        Transform root = canvas.transform;
        Controller = Add<ColoringController>("ColoringController", null, 0, 0, 0, 0);
        ColoringController c = Controller;
        c.canvas = canvas;
        c.MyCamera = Add<Camera>("Main Camera", null, 0, 0, 0, 0);
        Sound = c.SoundSystem = Add<AudioSource>("Sound", null, 0, 0, 0, 0);
        Ads = c.AdsEngine = Add<AdsEngine>("AdsEngine", null, 0, 0, 0, 0);
        Purchaser = c.PurchaserObject = Add<Purchaser>("Purchaser", null, 0, 0, 0, 0);
        c.ImportObject = Add<ImportAnImagePlugin>("ImportAnImagePlugin", null, 0, 0, 0, 0);
        c.WebGLImportScript = Add<WebGLImageImportScript>("WebGLImport", null, 0, 0, 0, 0);

        // The menu bar (160 high) and the crayon bar (200 high) at the top, the page below them.
        MenuAnimator = c.MenuAndCrayonsAnimator = Add<Animator>("MenuAndCrayons", root, 0, 0, 1080, 1920);
        Transform menuAndCrayons = MenuAnimator.transform;
        // Centred at y 880 and 160 high, the bar spans 800 to 960, the top of the screen.
        MenuSpritesDB menu = c.MenuSpritesController = Add<MenuSpritesDB>("MenuBar", menuAndCrayons, 0, 880, 1080, 160);
        c.menuBar = menu.gameObject;
        // Every public Image field of MenuSpritesDB gets a child image and every Sprite field a
        // blank sprite, so none is left unset.
        BlankImages(menu, menu.transform);
        // At y 700 and 200 high it spans 600 to 800, right under the menu bar.
        ScrollRect crayons = c.ColorPickerScrollRect = Add<ScrollRect>("ColorPicker", menuAndCrayons, 0, 700, 1080, 200);
        c.ColorPicker = crayons.gameObject;
        c.ColorPickerListElementParent = Add<RectTransform>("Crayons", crayons.transform, 0, 0, 1080, 200);
        // Measured from the crayon bar's centre, the arrow spans x 460 to 540 at the right end and
        // sits across the bar's bottom edge.
        c.ColorPickerStrzalkaSprite = Add<Image>("Arrow", crayons.transform, 500, -100, 80, 60);
        c.ShowHideMenuButton = c.ColorPickerStrzalkaSprite.rectTransform;

        // At y -180 and 1560 high it spans -960 to 600, so menu, crayons and page together fill
        // the 1920 of the screen.
        c.ColoringPageContainer = Add<RectTransform>("ColoringPageContainer", root, 0, -180, 1080, 1560).gameObject;
        c.image = Add<RawImage>("Page", c.ColoringPageContainer.transform, 0, 0, 1080, 1560);
        c.image.gameObject.AddComponent<AspectRatioFitter>();
        // Starts zero high at the screen's bottom edge; the AdsEngine here resizes it when asked.
        c.AdBackground = Add<RectTransform>("AdBackground", root, 0, -960, 1080, 0);
        ExportBlink = c.ExportBlinkAnimator = Add<Animator>("ExportBlink", root, 0, 0, 1080, 1920);

        // The page picker: a header with its label, the grid of elements and the back button.
        ScrollRect picker = c.PagesPickerScrollRect = Add<ScrollRect>("PagesPicker", root, 0, 0, 1080, 1920);
        c.PagesPicker = picker.gameObject;
        Add<Text>("Label", Add<RectTransform>("Header", picker.transform, 0, 880, 1080, 160), 0, 0, 1080, 160);
        // At y -80 and 1760 high the grid spans -960 to 800, under the 160 high header.
        c.PagesPickerListElementParent = Add<GridLayoutGroup>("Grid", picker.transform, 0, -80, 1080, 1760).transform;
        // At x -460 the 120 wide button spans -520 to -400, in the top left corner.
        c.PagesPickerBackButton = Add<Image>("PagesPickerBackButton", picker.transform, -460, 880, 120, 120);
        // While inactive, set and click cannot find objects on this screen by name.
        c.PagesPicker.SetActive(false);
        var headers = new List<Sprite>();
        // These blank 1x1 sprites differ only by name: five fixed headers, then one per library
        // category.
        foreach (string name in new[] { "header_easy", "header_medium", "header_hard", "header_easy_coloring", "header_my_works" })
        {
            headers.Add(BlankSprite(name));
        }
        foreach (ColoringPageCategory category in new MyColoringPagesLibrary().Categories)
        {
            headers.Add(BlankSprite(category.ResourceName));
        }
        c.ListOfHeaderSprites = headers.ToArray();

        // Prefabs lie under an inactive root, so that only their clones take part in the frames.
        Transform prefabs = Add<RectTransform>("Prefabs", null, 0, 0, 0, 0);
        prefabs.gameObject.SetActive(false);
        ColoringPagePickerElement element = c.PagesPickerListElementPrefab =
            Add<ColoringPagePickerElement>("PagePickerElement", prefabs, 0, 0, 580, 290);
        // Kept only as a child of that name; no field refers to it.
        Add<Image>("Obrazek", element.transform, 0, 0, 580, 290);
        element.Ramka = Add<Image>("Ramka", element.transform, 0, 0, 580, 290);
        ModelKredkiScript crayon = c.ColorPickerElementPrefab = Add<ModelKredkiScript>("Crayon", prefabs, 0, 0, 40, 180);
        crayon.MagicTexture = new Texture2D(1, 1);
        crayon.NormalTexture = new Texture2D(1, 1);
        Add<Image>("Grafit", crayon.transform, 0, 0, 40, 180);
        Add<Image>("Maska", crayon.transform, 0, 0, 40, 180);

        // The settings screen, its toggles wired as the scene wires them.
        Settings = c.SettingsScreen = Add<SettingsScreenController>("SettingsScreen", root, 0, 0, 1080, 1920);
        Settings.MusicToggle = Add<Toggle>("MusicToggle", Settings.transform, 0, 300, 600, 120);
        Settings.ZoomToggle = Add<Toggle>("ZoomToggle", Settings.transform, 0, 100, 600, 120);
        Settings.OldIconsToggle = Add<Toggle>("OldIconsToggle", Settings.transform, 0, -100, 600, 120);
        Settings.BackButtonImage = Add<Image>("SettingsBackButton", Settings.transform, -460, 880, 120, 120);
        // The toggles are set on before the listeners below exist, so this raises no handler of
        // the settings screen.
        Settings.MusicToggle.isOn = Settings.ZoomToggle.isOn = Settings.OldIconsToggle.isOn = true;
        Settings.MusicToggle.onValueChanged.AddListener(on => Settings.MusicChanged());
        Settings.ZoomToggle.onValueChanged.AddListener(on => Settings.ZoomChanged());
        Settings.OldIconsToggle.onValueChanged.AddListener(on => Settings.OldIconsChanged());
        // GameObject.Find does not see its toggles while it is inactive, so set fails on them
        // until the screen is opened.
        Settings.gameObject.SetActive(false);

        Info = c.InfoScreenControlerObject = Add<InfoScreenController>("InfoScreen", root, 0, 0, 1080, 1920);
        c.InfoScreen = Info.transform;
        // For the eight icon fields, x = -480 + 120 * i lays a row from -480 to 360.
        BlankImages(Info, Info.transform);
        Add<ScrollRect>("InfoText", Info.transform, 0, -200, 1000, 1200);
        Info.gameObject.SetActive(false);

        c.LoveMeContainer = Add<RectTransform>("LoveMeContainer", root, 0, 0, 900, 600).gameObject;
        Image[] stars = new Image[5];
        // x = -240 + 120 * i puts the five stars at -240, -120, 0, 120 and 240, centred in the
        // container.
        for (int i = 0; i < 5; i++) stars[i] = Add<Image>("Star" + (i + 1), c.LoveMeContainer.transform, -240 + 120 * i, 0, 100, 100);
        c.LoveMeStar1 = stars[0]; c.LoveMeStar2 = stars[1]; c.LoveMeStar3 = stars[2]; c.LoveMeStar4 = stars[3]; c.LoveMeStar5 = stars[4];
        c.GreenStar = BlankSprite("GreenStar");
        c.BlankStar = BlankSprite("BlankStar");
        c.LoveMeContainer.SetActive(false);

        ColorCreator = c.RGBColorPicker = Add<RGBColorCreatorController>("RGBColorPicker", root, 0, 0, 1080, 1920);
        // The creator reaches the colour, the pencils and the state only through this reference.
        ColorCreator.Controller = c;
        ColorCreator.RedSlider = Add<Slider>("RedSlider", ColorCreator.transform, 0, 200, 800, 80);
        ColorCreator.GreenSlider = Add<Slider>("GreenSlider", ColorCreator.transform, 0, 0, 800, 80);
        ColorCreator.BlueSlider = Add<Slider>("BlueSlider", ColorCreator.transform, 0, -200, 800, 80);
        ColorCreator.gameObject.SetActive(false);
    }

    /// <summary>A new GameObject with a rect of that size centred at (x, y) in its parent, and a T.</summary>
    static T Add<T>(string name, Transform parent, float x, float y, float width, float height) where T : Component
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        // The rect is centred on the object's origin, so localPosition is its centre: a 1080 by
        // 1920 rect starts at (-540, -960).
        o.transform.rect = new Rect(-width / 2, -height / 2, width, height);
        // A RectTransform is the object's own transform, so it is returned rather than added
        // again; the cast through Component lets T accept it.
        return typeof(T) == typeof(RectTransform) ? (T)(Component)o.transform : o.AddComponent<T>();
    }

    static Sprite BlankSprite(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>Gives each public Image field a child Image of that name and each Sprite field a blank sprite.</summary>
    static void BlankImages(Component owner, Transform parent)
    {
        // i counts Image fields only, so Sprite fields leave no gap in the row.
        int i = 0;
        // GetFields() without flags returns public fields only.
        foreach (FieldInfo field in owner.GetType().GetFields())
        {
            if (field.FieldType == typeof(Image)) field.SetValue(owner, Add<Image>(field.Name, parent, -480 + 120 * i++, 0, 100, 100));
            if (field.FieldType == typeof(Sprite)) field.SetValue(owner, BlankSprite(field.Name));
        }
    }

    /// <summary>Carries out one command and returns what the host prints after it.</summary>
    public string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line prints nothing and runs no frame.
        if (words.Length == 0) return "";
        // rest keeps inner spaces, so "dialog No, thanks" presses the button "No, thanks" and
        // gallery paths may hold spaces.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        // A missing word (as in "tap 5"), a number that does not parse or a missing button becomes
        // a one-line message instead of the status.
        try
        {
            switch (words[0])
            {
                case "frame":
                    // "frame" alone runs one frame; "frame 0" or a negative count runs none.
                    Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "tap":
                    Vector2 point = new Vector2(Number(words[1]), Number(words[2]));
                    // The same finger, with equal start and current positions, goes to both the
                    // down and the tap event.
                    var finger = new LeanFinger { ScreenPosition = point, StartScreenPosition = point };
                    LeanTouch.OnFingerDown?.Invoke(finger);
                    Frames(TapFrames);
                    LeanTouch.OnFingerTap?.Invoke(finger);
                    Frames(1);
                    break;
                case "pinch":
                    // Lasts one frame: "pinch 1.5" scales once, then the value is 1 again, no
                    // pinch.
                    LeanTouch.PinchScale = Number(words[1]);
                    Frames(1);
                    LeanTouch.PinchScale = 1f;
                    break;
                case "drag":
                    // Like pinch, the drag lasts one frame and returns to zero.
                    LeanTouch.DragDelta = new Vector2(Number(words[1]), Number(words[2]));
                    Frames(1);
                    LeanTouch.DragDelta = Vector2.zero;
                    break;
                case "swipe":
                    Vector2 start = new Vector2(Number(words[1]), Number(words[2]));
                    Vector2 delta = new Vector2(Number(words[3]), Number(words[4]));
                    var swipe = new LeanFinger { ScreenPosition = start, StartScreenPosition = start };
                    LeanTouch.OnFingerDown?.Invoke(swipe);
                    Frames(1);
                    // The finger moves only after one frame down: "swipe 540 960 -300 0" ends at
                    // (240, 960).
                    swipe.ScreenPosition = start + delta;
                    swipe.SwipeDelta = delta;
                    LeanTouch.OnFingerSwipe?.Invoke(swipe);
                    Frames(1);
                    break;
                case "escape":
                    // Only the first frame of the hold is a press; the frames after it are not.
                    Input.keysDown.Add(KeyCode.Escape);
                    Frames(1);
                    Input.keysDown.Clear();
                    // "escape 3" runs three frames in all, the key down in the first only;
                    // "escape" alone runs just that one.
                    Frames(words.Length > 1 ? int.Parse(words[1]) - 1 : 0);
                    break;
                case "pause":
                    PlayerLoop.Pause(true);
                    break;
                case "click":
                    Click(rest);
                    Frames(1);
                    break;
                case "set":
                    Set(words[1], words[2]);
                    Frames(1);
                    break;
                case "dialog":
                    PressDialogButton(rest);
                    Frames(1);
                    break;
                case "pick":
                    Controller.PagesPickerListElementParent.GetChild(int.Parse(words[1])).GetComponent<ColoringPagePickerElement>().Click();
                    Frames(1);
                    break;
                case "crayon":
                    Controller.ColorPickerListElementParent.GetChild(int.Parse(words[1])).GetComponent<ModelKredkiScript>().Click();
                    Frames(1);
                    break;
                case "gallery":
                    // Runs no frame; the next picker request hands back this path.
                    AndroidJavaObject.pickedImagePath = rest;
                    break;
                case "permission":
                    // Any word but "on" denies the permission.
                    AndroidJavaObject.storagePermissionGranted = words[1] == "on";
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException
            || e is InvalidOperationException || e is TargetInvocationException)
        {
            // Reflection wraps what a button's method throws in TargetInvocationException, so the
            // inner message is shown.
            return "cannot do '" + line.Trim() + "': " + (e.InnerException ?? e).Message + "\n";
        }
        // Every known command, including pause, gallery, permission and quit, prints the status.
        return Status();
    }

    /// <summary>
    /// Invariant culture, so "1.5" parses the same under any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        // Stops early once a quit is requested; Program's loop checks the same flag.
        for (int i = 0; i < count && !Application.quitRequested; i++) PlayerLoop.RunFrame();
    }

    /// <summary>
    /// A button press: a public method of ColoringController, or, as Object.Method, of the component on
    /// the active object of that name that has it.
    /// </summary>
    void Click(string target)
    {
        // LastIndexOf keeps dots in the object's name: "A.B.Open" finds "A.B" and calls Open;
        // without a dot the whole target names a ColoringController method.
        int dot = target.LastIndexOf('.');
        string methodName = target.Substring(dot + 1);
        Component[] owners = { Controller };
        if (dot >= 0)
        {
            GameObject o = GameObject.Find(target.Substring(0, dot))
                ?? throw new ArgumentException("no active object " + target.Substring(0, dot));
            // Each script on the object is tried in order; the first that has the method wins.
            owners = o.GetComponents<MonoBehaviour>();
        }
        foreach (Component owner in owners)
        {
            // Only public instance methods without parameters match, inherited ones included.
            MethodInfo method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(owner, null);
                return;
            }
        }
        throw new ArgumentException("no button " + target);
    }

    /// <summary>Turns a toggle on or off, or sets a slider's value, raising its onValueChanged.</summary>
    static void Set(string objectName, string value)
    {
        GameObject o = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
        Toggle toggle = o.GetComponent<Toggle>();
        // "on" or "true" switch it on; any other word switches it off.
        if (toggle != null) toggle.isOn = value == "on" || value == "true";
        else (o.GetComponent<Slider>() ?? throw new ArgumentException(objectName + " is no toggle or slider")).value = Number(value);
    }

    static void PressDialogButton(string text)
    {
        // The last dialog in the list is the newest, the one Status shows, so it is searched
        // first.
        for (int i = uDialog.openDialogs.Count - 1; i >= 0; i--)
        {
            uDialog dialog = uDialog.openDialogs[i];
            foreach (var button in dialog.buttons)
            {
                // The text must match exactly, case included.
                if (button.Key == text)
                {
                    button.Value(dialog);
                    return;
                }
            }
        }
        throw new ArgumentException("no open dialog has a button " + text);
    }

    /// <summary>The state, the selected colour, the page's zoom, the menu and the open dialog with its buttons.</summary>
    public string Status()
    {
        RectTransform page = Controller.image.rectTransform;
        // The menu counts as shown unless the animator holds IsMenuVisible as false; a missing
        // parameter means shown.
        bool menuHidden = MenuAnimator.bools.TryGetValue("IsMenuVisible", out bool visible) && !visible;
        string status = "state " + Controller.GetCurrentGameState() + ", colour " + SelectedColour() + "\n"
            + "page scale " + page.localScale.x.ToString("0.###", CultureInfo.InvariantCulture) + " at " + page.localPosition
            + (Controller.ColoringPageContainer.activeSelf ? "" : " (hidden)")
            + ", menu " + (menuHidden ? "hidden" : "shown") + "\n";
        if (Controller.LoveMeContainer.activeSelf) status += "rating prompt: click RateMe or DoNotRateMe\n";
        if (uDialog.openDialogs.Count > 0)
        {
            uDialog dialog = uDialog.openDialogs[uDialog.openDialogs.Count - 1];
            status += "dialog: " + dialog.contentText;
            foreach (var button in dialog.buttons) status += " [" + button.Key + "]";
            status += "\n";
        }
        return status;
    }

    /// <summary>
    /// Unboxes the private field's value, so the field must hold a Color32.
    /// </summary>
    public Color32 SelectedColour() => (Color32)SelectedColor.GetValue(Controller);
}
