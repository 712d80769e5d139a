/*
 * Drives a three-level page picker inside the parent's UI: difficulty tiles, then the categories
 * of the chosen difficulty, then that category's pages or the user's saved works. The level is
 * encoded by two fields: a non-null selectedCategoryName means the page level, otherwise a level
 * other than NONE means the category level, otherwise the difficulty level. Clicks move down a
 * level and BackClick moves up one. Page and saved-work tiles are not created at once: the fill
 * methods set a flag and a start index, and each Update call adds one tile until the list is used
 * up. Each fill clears the grid, sets its cell layout and header label, and scrolls to the top.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ColoringPagePickerController {
    /// <summary>
    /// Selects which localized header text SetLabelText shows for each of the three picker levels.
    /// </summary>
    enum HeaderLevel : int { 
        diff,
        category,
        page
    }
    
    private ColoringController parent;
    private string selectedCategoryName;
    /// <summary>
    /// Together with selectedCategoryName this forms the navigation state; NONE means no difficulty
    /// has been chosen.
    /// </summary>
    private ColoringPageCategory.DifficultyLevel selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.NONE;
    /// <summary>
    /// Set by the fill methods and cleared when the last tile is added or on BackClick; Update adds
    /// one tile per call while it is set.
    /// </summary>
    private bool NeedToAddColoringPages = false;
    private bool NeedToAddMyWorks = false;
    
    /// <summary>
    /// Index of the next item to add; it is -1 while no incremental fill is running.
    /// </summary>
    private int MyWorksID = -1;
    private int ColoringPageID = -1;
    private List<string> myWorksFilesList;
    private ColoringPageCategory categoryToDisplay;

    /// <summary>
    /// The selection fields start as null and NONE, so this first fill always shows the difficulty
    /// tiles.
    /// </summary>
    public ColoringPagePickerController(ColoringController _parent) {
        parent = _parent;
        FillContent();
    }
    
    /// <summary>
    /// Rebuilds the view for whichever level the current selection fields describe.
    /// </summary>
    private void FillContent() {
        UpdateDimensionsForLargeScreens();
        
        if (selectedCategoryName != null) {
            FillWithColoringPages();
        }
        else if (selectedDifficultyLevel != ColoringPageCategory.DifficultyLevel.NONE) {
            FillWithCategories();
        }
        else {
            FillWithDiffLevels();
        }
    }

    /// <summary>
    /// Sets grid spacing to 40 on medium screens and 80 on large ones and leaves other sizes alone.
    /// Any exception, such as a missing GridLayoutGroup in the children, is logged and swallowed so
    /// the fill continues.
    /// </summary>
    private void UpdateDimensionsForLargeScreens() {
        try {
            if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.medium) {
                parent.PagesPickerListElementParent.GetComponentInChildren<GridLayoutGroup>().spacing = new Vector2(40, 40);
            }
            else if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.large) {
                parent.PagesPickerListElementParent.GetComponentInChildren<GridLayoutGroup>().spacing = new Vector2(80, 80);
            }
        }
        catch (Exception e) {
            Debug.Log(e.Message + "\n" + e.ToString());
        }
    }

    /// <summary>
    /// Looks for children named "Header" under the picker and their children named "Label", and
    /// sets every match. If none exist nothing changes, and any unlisted level falls through to the
    /// difficulty text.
    /// </summary>
    private void SetLabelText(HeaderLevel level) {
        foreach (Transform child in parent.PagesPicker.transform) {
            if (child.gameObject.name == "Header") {
                foreach (Transform child2 in child.transform) {
                    if (child2.gameObject.name == "Label") {
                        switch (level) {
                            case HeaderLevel.diff:
                            default:
                                child2.GetComponent<Text>().text = ScriptLocalization.ZZZ_1_SelectDiff;
                                break;
                            case HeaderLevel.category:
                                child2.GetComponent<Text>().text = ScriptLocalization.ZZZ_2_SelectCategory;
                                break;
                            case HeaderLevel.page:
                                child2.GetComponent<Text>().text = ScriptLocalization.ZZZ_3_SelectPage;
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear search by sprite name; an unknown name falls back to the first sprite, so the list
    /// needs at least one entry.
    /// </summary>
    private Sprite GetSpriteByName(string name) {
        foreach (var sprite in parent.ListOfHeaderSprites) {
            if (sprite.name == name) {
                return sprite;
            }
        }
        return parent.ListOfHeaderSprites[0];
    }

    /// <summary>
    /// Builds five fixed tiles in order: easy, medium, hard, easy_coloring and my_works; import_own
    /// gets no tile here.
    /// </summary>
    private void FillWithDiffLevels() {
        RemoveAllItems();
        SetRectLayout();
        // Lets Unity release assets that are no longer referenced by any object.
        Resources.UnloadUnusedAssets();

        SetLabelText(HeaderLevel.diff);
        
        
        //Easy Level
        var pPicker = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
        var sprite = GetSpriteByName("header_easy");
        pPicker.SetSprite(sprite);
        pPicker.HideRamka();
        
        // Each listener stores its level and rebuilds at the category level; the other four tiles
        // follow the same pattern.
        pPicker.SetListener(() => {
            parent.PlayClickSound();
            RemoveAllItems();
            selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.easy;
            FillWithCategories();
        });
        //Medium Level
        pPicker = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
        sprite = GetSpriteByName("header_medium");
        pPicker.SetSprite(sprite);
        pPicker.HideRamka();
        
        pPicker.SetListener(() => {
            parent.PlayClickSound();
            RemoveAllItems();
            selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.medium;
            FillWithCategories();
        });
        //Hard Level
        pPicker = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
        sprite = GetSpriteByName("header_hard");
        pPicker.SetSprite(sprite);
        pPicker.HideRamka();
        
        pPicker.SetListener(() => {
            parent.PlayClickSound();
            RemoveAllItems();
            selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.hard;
            FillWithCategories();
        });
        //Easy coloring Level
        pPicker = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
        sprite = GetSpriteByName("header_easy_coloring");
        pPicker.SetSprite(sprite);
        pPicker.HideRamka();
        
        pPicker.SetListener(() => {
            parent.PlayClickSound();
            RemoveAllItems();
            selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.easy_coloring;
            FillWithCategories();
        });
        //My works
        pPicker = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
        sprite = GetSpriteByName("header_my_works");
        pPicker.SetSprite(sprite);
        pPicker.HideRamka();
        
        pPicker.SetListener(() => {
            parent.PlayClickSound();
            RemoveAllItems();
            selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.my_works;
            FillWithCategories();
        });

        // A normalized position of 1 puts the scroll view at its top.
        parent.PagesPickerScrollRect.verticalNormalizedPosition = 1.0f;
    }
    
    private void FillWithCategories() {
        RemoveAllItems();
        SetRectLayout();
        Resources.UnloadUnusedAssets();
        
        // Only these four levels come from the library. my_works lists saved files instead, and
        // any other level, such as import_own or NONE, hands off to the parent's import flow.
        if (selectedDifficultyLevel == ColoringPageCategory.DifficultyLevel.easy ||
            selectedDifficultyLevel == ColoringPageCategory.DifficultyLevel.medium ||
            selectedDifficultyLevel == ColoringPageCategory.DifficultyLevel.hard ||
            selectedDifficultyLevel == ColoringPageCategory.DifficultyLevel.easy_coloring) {
            
            SetLabelText(HeaderLevel.category);
            // A new library is built on every fill, so the tiles reflect whatever its constructor
            // adds.
            ColoringPageLibrary pageLibrary = new MyColoringPagesLibrary();
            foreach (var category in pageLibrary.Categories) {
                if (category.DiffLevel == selectedDifficultyLevel) {
                    var element = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
                    element.HideRamka();
                    // ResourceName is "header_" plus the category name when the category was added
                    // through the two-argument AddCategory; an unmatched name shows the first
                    // header sprite.
                    var sprite = GetSpriteByName(category.ResourceName);
                    element.SetSprite(sprite);
                    
                    // The lambda captures this local so each tile opens its own category.
                    string localNameCopy = category.Name;
                    element.SetListener(() => {
                        parent.PlayClickSound();
                        RemoveAllItems();
                        selectedCategoryName = localNameCopy; 
                        Debug.Log(selectedCategoryName + " clicked");
                        FillWithColoringPages();
                    });
                }
            }
        }
        else if (selectedDifficultyLevel == ColoringPageCategory.DifficultyLevel.my_works) {
            SetLabelText(HeaderLevel.page);
            myWorksFilesList = parent.LocalFilesController.GetMyWorksFiles();
            // Starts the incremental fill; Update then adds one saved-work tile per call.
            MyWorksID = 0;
            NeedToAddMyWorks = true;
        }
        else {
            parent.ImportOwnImageClicked();
        }
        
        parent.PagesPickerScrollRect.verticalNormalizedPosition = 1.0f;
    }

    private void FillWithColoringPages() {
        RemoveAllItems();
        // Names containing "hard" or "precolored" get two columns on medium and large screens but
        // one column on small ones. For example, a hard category on a small screen gets 580x580
        // cells, while any other category always gets two columns.
        if (selectedCategoryName.Contains("hard") || selectedCategoryName.Contains("precolored")) {
            if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.medium ||
                Przydasie.GetScreenSize() == Przydasie.ScreenSize.large) {
                SetTwoColumnLayout();
            }
            else {
                SetOneColumnLayout();
            }
        }
        else {
            SetTwoColumnLayout();
        }
        Resources.UnloadUnusedAssets();

        SetLabelText(HeaderLevel.page);
        ColoringPageLibrary pageLibrary = new MyColoringPagesLibrary();
        categoryToDisplay = null;
        // The loop has no break, so if several categories share the name the last one wins; if
        // none match, the flag stays false and the grid stays empty.
        foreach (var category in pageLibrary.Categories) {
            if (category.Name.Equals(selectedCategoryName)) categoryToDisplay = category;
        }

        if (categoryToDisplay != null) {
            NeedToAddColoringPages = true;
            ColoringPageID = 0;
        }
        parent.PagesPickerScrollRect.verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// Each call adds at most one page tile and one saved-work tile, spreading thumbnail loading
    /// over many calls.
    /// </summary>
    public void Update() {
         if(NeedToAddColoringPages) {
            AddSingleColoringPage();
        }
        if(NeedToAddMyWorks) {
            AddSingleMyWorksElement();
        }
    }

    /// <summary>
    /// Builds the tile at ColoringPageID and then advances the index; the flag clears once the
    /// index reaches the page count. For example, three pages take calls with indexes 0, 1 and 2
    /// and stop after the third.
    /// </summary>
    private void AddSingleColoringPage() {
        if (NeedToAddColoringPages) {
            // A category with no pages never matches the end test below once ColoringPageID
            // passes Count, so the flag stays set; the bounds check here keeps that from indexing
            // out of range.
            if (ColoringPageID < categoryToDisplay.Pages.Count) {
                var coloringPage = categoryToDisplay.Pages[ColoringPageID];
                var element = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
                TextAsset textAsset = null;
                // Normal pages show the thumbnail of ResourceName; easy_coloring pages show the
                // one of ColoredResourceName.
                if (coloringPage.Type == ColoringPage.ColoringPageType.normal) {
                    textAsset = Resources.Load("Miniaturki/" + coloringPage.ResourceName + "-fs8")
                        as TextAsset;
                }
                else if (coloringPage.Type == ColoringPage.ColoringPageType.easy_coloring) {
                    Debug.Log(coloringPage.ColoredResourceName);
                    textAsset = Resources.Load("Miniaturki/" + coloringPage.ColoredResourceName + "-fs8")
                        as TextAsset;
                }
                // The 1x1 texture is a placeholder: LoadImage replaces its size and pixels with
                // the decoded image, and the sprite then spans the whole texture with a centered
                // pivot.
                var texture = new Texture2D(1, 1);
                texture.LoadImage(textAsset.bytes);
                Sprite sprite = Sprite.Create(
                    texture,
                    new Rect(0f, 0f, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f));
                element.SetSprite(sprite);
                // Copies are taken so the click handler keeps this page's values; the
                // easy_coloring path passes a separate ColoringPage built by the copy constructor.
                string localNameCopy = coloringPage.ResourceName;
                var localPageCopy = new ColoringPage(coloringPage);
                element.SetListener(() => {
                    parent.PlayClickSound();
                    // Resetting both selection fields means the next FillContent starts again at
                    // the difficulty level.
                    selectedCategoryName = null;
                    selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.NONE;
                    if (coloringPage.Type == ColoringPage.ColoringPageType.normal) {
                        parent.NewColoringPageSelected(localNameCopy);
                    }
                    else if (coloringPage.Type == ColoringPage.ColoringPageType.easy_coloring) {
                        parent.NewPrecoloredPageSelected(localPageCopy);
                    }
                    Resources.UnloadUnusedAssets();
                });
            }
            ColoringPageID++;
            if (ColoringPageID == categoryToDisplay.Pages.Count) {
                NeedToAddColoringPages = false;
            }
        }
    }

    private void AddSingleMyWorksElement() {
        if (NeedToAddMyWorks) {
            // Follows the same one-per-call pattern as page tiles, reading images through the
            // parent's local-files controller and stopping when MyWorksID reaches the list count.
            if (MyWorksID < myWorksFilesList.Count) {
                var pPicker = MonoBehaviour.Instantiate(parent.PagesPickerListElementPrefab, parent.PagesPickerListElementParent);
                var texture = parent.LocalFilesController.LoadImage(myWorksFilesList[MyWorksID]);
                Sprite sprite = Sprite.Create(
                    texture,
                    new Rect(0f, 0f, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f));
                pPicker.SetSprite(sprite);
                // Captured per tile so each click loads its own file.
                string filename = myWorksFilesList[MyWorksID];
                pPicker.SetListener(() => {
                    parent.PlayClickSound();
                    selectedCategoryName = null;
                    selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.NONE;
                    parent.LoadMyWorksFile(filename);
                });
                MyWorksID++;
                if (MyWorksID == myWorksFilesList.Count) {
                    NeedToAddMyWorks = false;
                }
            }
        }
    }

    /// <summary>
    /// Destroys every tile under the grid parent; Unity carries out Object.Destroy after the
    /// current update loop, not at once.
    /// </summary>
    private void RemoveAllItems() {
        foreach (Transform child in parent.PagesPickerListElementParent) {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Stops any running incremental fill and resets the indexes before moving, so no tiles of the
    /// old view are added to the new one. It then steps up one level, or at the top unloads assets
    /// and hides the picker.
    /// </summary>
    public void BackClick() {
        parent.PlayClickSound();
        NeedToAddMyWorks = false;
        NeedToAddColoringPages = false;
        ColoringPageID = -1;
        MyWorksID = -1;
        if (selectedCategoryName != null) {
            selectedCategoryName = null;
            // selectedDifficultyLevel is still set, so this rebuilds the category list of the same
            // difficulty.
            FillWithCategories();
        }
        else if (selectedDifficultyLevel != ColoringPageCategory.DifficultyLevel.NONE) {
            selectedDifficultyLevel = ColoringPageCategory.DifficultyLevel.NONE;
            FillWithDiffLevels();
        }
        else {
            Resources.UnloadUnusedAssets();
            parent.HideColoringPagesPicker();
        }
    }

    /// <summary>
    /// One column of 2:1 cells for difficulty and category headers: 580x290 on small, 725x362.5 on
    /// medium, and 870x435 on large or any other size.
    /// </summary>
    private void SetRectLayout() {
        if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.small) {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(580, 290);
        }
        else if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.medium) {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(725, 362.5f);
        }
        else {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(870, 435);
        }

        parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().constraint =
            GridLayoutGroup.Constraint.FixedColumnCount;
        parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().constraintCount = 1;
    }

    /// <summary>
    /// One column of square cells, sized 580, 725 or 870 by screen size as in SetRectLayout.
    /// </summary>
    private void SetOneColumnLayout() {
        if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.small) {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(580, 580);
        }
        else if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.medium) {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(725, 725);
        }
        else {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(870, 870);
        }

        parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().constraint =
            GridLayoutGroup.Constraint.FixedColumnCount;
        parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().constraintCount = 1;
    }

    /// <summary>
    /// Two columns; cells are 280x290 on small screens and square 350 or 420 on medium and on large
    /// or other sizes.
    /// </summary>
    private void SetTwoColumnLayout() {
        if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.small) {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(280, 290);
        }
        else if (Przydasie.GetScreenSize() == Przydasie.ScreenSize.medium) {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(350, 350);
        }
        else {
            parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(420, 420);
        }

        parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().constraint =
            GridLayoutGroup.Constraint.FixedColumnCount;
        parent.PagesPickerListElementParent.GetComponent<GridLayoutGroup>().constraintCount = 2;
    }
    
    
}
