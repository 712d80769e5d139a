/*
 * Checks the parts under the jobs one at a time. These are the flood fill and the black-and-white
 * conversion on DrawableTextureContainer, IntegralImage's rectangle means, the crayon palette, the
 * page library, My Works files on disk, the purchaser's answers and the start-up defaults of the
 * settings. Most tests build the part directly on small pictures whose pixels can be counted by
 * hand; the purchaser and settings tests go through Start. Rows count from the bottom, so a flat
 * pixel index is y * width + x.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : BookTest
{
    /// <summary>
    /// Any colour other than black or white; it differs from the job tests' red.
    /// </summary>
    static readonly Color32 Red = new Color32(200, 0, 0, 255);

    /// <summary>A container of a picture whose pixels have the given greys, row 0 at the bottom.</summary>
    static DrawableTextureContainer Picture(int width, int height, System.Func<int, int, byte> grey, bool toBW = false, bool bradley = false)
    {
        // Each grey becomes an opaque pixel with equal channels. toBW and bradley go straight to
        // the container, whose pixels already read as converted right after construction.
        Texture2D texture = Picture(width, height, (x, y) => { byte g = grey(x, y); return new Color32(g, g, g, 255); });
        return new DrawableTextureContainer(texture, toBW, bradley);
    }

    /// <summary>
    /// An 8x8 white picture with a black column at x = 4, so columns 0..3 and 5..7 are separate
    /// areas.
    /// </summary>
    static DrawableTextureContainer LinedPicture() => Picture(8, 8, (x, y) => (byte)(x == 4 ? 0 : 255));

    [Fact]
    public void FillStopsAtTheOutlinesAndRefusesBlackTheSameColourAndPointsOffThePage()
    {
        var fill = new FillAlgorithm();
        DrawableTextureContainer page = LinedPicture();

        // A fill at (1, 6) colours all of columns 0..3 in every row and leaves the line and the
        // right side alone.
        Assert.True(fill.fillImageWithContainer(1, 6, page, Red, false));
        Assert.All(Enumerable.Range(0, 8), y =>
        {
            AssertColour(Red, page.getPixelColor(0, y));
            AssertColour(Red, page.getPixelColor(3, y));
            AssertColour(Black, page.getPixelColor(4, y));
            AssertColour(White, page.getPixelColor(5, y));
        });
        // Index 0 is pixel (0, 0): the fill reaches the texture, not only the container's pixel
        // reads.
        AssertColour(Red, page.getTexture().GetPixels32()[0]);

        // These are refused and return false: a start on black, white onto white, and x = -1 or y
        // = 8 off the 8x8 page; none of them changes a pixel.
        Assert.False(fill.fillImageWithContainer(4, 0, page, Red, false));
        Assert.False(fill.fillImageWithContainer(6, 0, page, White, false));
        Assert.False(fill.fillImageWithContainer(-1, 0, page, Red, false));
        Assert.False(fill.fillImageWithContainer(0, 8, page, Red, false));
        AssertColour(White, page.getPixelColor(6, 0));
        AssertColour(Black, page.getPixelColor(4, 0));

        // With the last flag true, black itself can be filled: column 4 turns red up to its top,
        // and the fill stays in that column.
        Assert.True(fill.fillImageWithContainer(4, 0, page, Red, true));
        AssertColour(Red, page.getPixelColor(4, 7));
        AssertColour(White, page.getPixelColor(5, 7));
    }

    [Fact]
    public void ConversionToBlackAndWhiteUsesAFixedOrAnAdaptiveThreshold()
    {
        // With the fixed threshold, grey 100 turns black and 160 turns white.
        DrawableTextureContainer fixedGrey = Picture(2, 1, (x, y) => (byte)(x == 0 ? 100 : 160), true);
        AssertColour(FillAlgorithm.BLACK, fixedGrey.getPixelColor(0, 0));
        AssertColour(FillAlgorithm.WHITE, fixedGrey.getPixelColor(1, 0));

        // A dark even half with a darker line in it, beside a light half: only the line is black.
        System.Func<int, int, byte> grey = (x, y) => (byte)(x == 10 ? 30 : x < 32 ? 60 : 200);
        // With the adaptive threshold, the line at 30 inside the 60 half turns black, while the
        // even 60 and the 200 half stay white.
        DrawableTextureContainer adaptive = Picture(64, 64, grey, true, true);
        AssertColour(FillAlgorithm.BLACK, adaptive.getPixelColor(10, 20));
        AssertColour(FillAlgorithm.WHITE, adaptive.getPixelColor(20, 20));
        AssertColour(FillAlgorithm.WHITE, adaptive.getPixelColor(50, 20));
        // The fixed threshold turns the whole dark half black instead.
        AssertColour(FillAlgorithm.BLACK, Picture(64, 64, grey, true).getPixelColor(20, 20));
        // 20 * 64 + 10 is pixel (10, 20), so the conversion is written into the texture too.
        AssertColour(FillAlgorithm.BLACK, adaptive.getTexture().GetPixels32()[20 * 64 + 10]);

        // Without toBW the greys are kept.
        DrawableTextureContainer unchanged = Picture(64, 64, grey);
        Assert.Equal(60, unchanged.getPixelColor(20, 20).r);
    }

    [Fact]
    public void IntegralImageGivesTheMeanOfARectangleWithInclusiveCorners()
    {
        // Grey 51 * (x + y) reads back as (x + y) / 5, from 0 at (0, 0) to 1 at (3, 2). Corners
        // are inclusive: (0, 0)-(1, 1) averages 0, 0.2, 0.2 and 0.4 to 0.2. (1, 1)-(3, 2) averages
        // x + y values of 2, 3, 4, 3, 4 and 5, which is 3.5, to 0.7. A single corner pixel gives
        // its own value.
        var integral = new IntegralImage(Picture(4, 3, (x, y) => (byte)(51 * (x + y))));
        Assert.Equal(0.2f, integral.getRectangleMeanUnsafe(0, 0, 1, 1), 4);
        Assert.Equal(0.7f, integral.getRectangleMeanUnsafe(1, 1, 3, 2), 4);
        Assert.Equal(0f, integral.getRectangleMeanUnsafe(0, 0, 0, 0), 4);
    }

    [Fact]
    public void PaletteStartsWithTheFixedSwatchesThenTheListedColoursByColumn()
    {
        // 93 entries, as many as the crayon bar has crayons: entry 0 is fully transparent, entry 1
        // is the red of crayon 1, and entry 13 is white.
        List<Color32> palette = new ColorPalette().Palette;
        Assert.Equal(93, palette.Count);
        Assert.Equal(0, palette[0].a);
        AssertColour(new Color32(231, 9, 65, 255), palette[1]);
        AssertColour(new Color32(255, 255, 255, 255), palette[13]);
        AssertColour(new Color32(254, 253, 211, 255), palette[14]);
        AssertColour(new Color32(192, 47, 148, 255), palette[33]);
    }

    [Fact]
    public void LibraryPicksByLevelAndRejectsUnknownAndDuplicateCategories()
    {
        var library = new ColoringPageLibrary();
        library.AddCategory(ColoringPageCategory.DifficultyLevel.easy, "easy_cats");
        library.AddCategory(ColoringPageCategory.DifficultyLevel.hard, "hard_cats");
        library.AddColoringPage("easy_cats", "easy_cat_01");
        library.AddColoringPage("hard_cats", "hard_cat_01", "colored_hard_cat_01");

        // With a single hard page, all twenty random picks return it.
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal("hard_cat_01", library.RandomPage(ColoringPageCategory.DifficultyLevel.hard).ResourceName);
        }
        // Category resource names get a header_ prefix.
        Assert.Equal("header_easy_cats", library.Categories[0].ResourceName);
        // An unknown category throws, and so does a reused name even at another level; a random
        // pick on a level with no pages throws ArgumentOutOfRangeException.
        Assert.Throws<ColoringPageLibrary.ColoringCategoryNotFoundException>(() => library.AddColoringPage("dogs", "dog_01"));
        Assert.Throws<ColoringPageLibrary.DuplicatedColoringCategoryException>(
            () => library.AddCategory(ColoringPageCategory.DifficultyLevel.medium, "easy_cats"));
        Assert.Throws<System.ArgumentOutOfRangeException>(() => library.RandomPage(ColoringPageCategory.DifficultyLevel.medium));
    }

    [Fact]
    public void MyWorksAreListedNewestFirstAndTrimmedToFifteen()
    {
        // Seventeen saves: page0 to page15, 15 ms apart so that their times differ, and then one
        // with an empty name.
        var files = new LocalFilesController();
        var texture = new Texture2D(2, 2);
        for (int i = 0; i < 16; i++)
        {
            files.SaveMyWorksImage(texture, "page" + i);
            Thread.Sleep(15);
        }
        files.SaveMyWorksImage(texture, "");

        // Fifteen remain, newest first, from page15 to page1. The oldest, page0, is deleted from
        // disk, and the empty name adds no entry ahead of page15.
        List<string> list = files.GetMyWorksFiles();
        Assert.Equal(15, list.Count);
        Assert.Equal("page15", files.ConvertFilenameToPageName(list[0]));
        Assert.Equal("page1", files.ConvertFilenameToPageName(list[14]));
        Assert.False(File.Exists(Path.Combine(Data, "myworks_page0.png")));
        Assert.Equal(2, files.LoadImage(list[0]).width);

        // An empty last-page file and a missing file both load as null.
        File.WriteAllBytes(Path.Combine(Data, "last_coloring.png"), new byte[0]);
        Assert.Null(files.LoadLastColoringPage());
        Assert.Null(files.LoadImage("missing.png"));
    }

    [Fact]
    public void PurchaserAnswersPaidUnpaidUnknownAndRestore()
    {
        Start();
        var answers = new List<bool>();
        // Collects each answer the purchaser reports.
        book.Purchaser.OnPurchase = answers.Add;

        // Five calls give four answers, false, true, false, false; while a handler is set, even
        // the paid purchase stores nothing.
        book.Purchaser.BuyNonConsumable();
        UnityPurchasing.payNextPurchase = true;
        book.Purchaser.BuyNonConsumable();
        book.Purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("other", ProductType.NonConsumable)));
        book.Purchaser.RestorePurchases();
        // Dispose sets the platform back to Android.
        Application.platform = RuntimePlatform.IPhonePlayer;
        book.Purchaser.RestorePurchases();
        Assert.Equal(new[] { false, true, false, false }, answers);
        Assert.Equal("", PlayerPrefs.GetString(Config.PURCHASED_PREFNAME));

        // A paid answer without a handler stores the unlock for the next start.
        book.Purchaser.OnPurchase = null;
        UnityPurchasing.payNextPurchase = true;
        book.Purchaser.BuyNonConsumable();
        Assert.Equal(Config.PURCHASED_KEY, PlayerPrefs.GetString(Config.PURCHASED_PREFNAME));
        // The next Start reads the stored key and shows neither the banner nor its background.
        Start();
        Assert.False(book.Ads.bannerShown);
        Assert.False(book.Controller.AdBackground.gameObject.activeSelf);
    }

    [Fact]
    public void SettingsDefaultsFillOnlyMissingOrUnknownValues()
    {
        // Stored before Start: a disabled music setting, which must stay, and an unknown zoom
        // value, which gets replaced; the missing old-icons value is filled in.
        PlayerPrefs.SetString(Config.MUSIC_PREF, Config.DISABLED);
        PlayerPrefs.SetString(Config.ZOOMENABLED_PREF, "maybe");
        PlayerPrefs.Save();
        Start();

        Assert.Equal(Config.DISABLED, PlayerPrefs.GetString(Config.MUSIC_PREF));
        Assert.Equal(Config.ENABLED, PlayerPrefs.GetString(Config.ZOOMENABLED_PREF));
        Assert.Equal(Config.ENABLED, PlayerPrefs.GetString(Config.OLDICONS_PREF));
        // With music disabled the fill plays no sound, so the count stays at 0.
        Do("tap " + At(10, 10));
        Assert.Equal(0, book.Sound.playCount);
    }
}
