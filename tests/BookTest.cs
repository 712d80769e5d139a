using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene in a temporary data folder of its own and drives it with the host's
/// commands, as a user would.
/// </summary>
public abstract class BookTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "book-test-" + Guid.NewGuid().ToString("N"));
    protected Book book;

    protected BookTest()
    {
        Directory.CreateDirectory(Data);
        Application.persistentDataPath = Data;
        // Purchaser keeps its store in static fields, which would outlive the scene of the test before.
        foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    public void Dispose()
    {
        Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Application.platform = RuntimePlatform.Android;
        Directory.Delete(Data, true);
    }

    protected Book Start() => book = Book.Start(Data);

    /// <summary>Runs the commands and returns what the host printed after the last one.</summary>
    protected string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output = book.Execute(command);
            Assert.DoesNotContain("cannot do", output);
        }
        return output;
    }

    protected Texture2D Page => (Texture2D)book.Controller.image.texture;

    protected Color32 Pixel(int x, int y) => Page.GetPixels32()[y * Page.width + x];

    protected GameState State => book.Controller.GetCurrentGameState();

    /// <summary>The screen point of a pixel of a 64x64 page in the scene's layout.</summary>
    protected static string At(int x, int y) => FormattableString.Invariant($"{540 + (x - 31.5f) * 16.875f} {780 + (y - 31.5f) * 16.875f}");

    protected static readonly Color32 White = new Color32(255, 255, 255, 255);
    protected static readonly Color32 Black = new Color32(0, 0, 0, 255);

    /// <summary>A picture of that size whose pixel (x, y) has the colour given, row 0 at the bottom.</summary>
    protected static Texture2D Picture(int width, int height, Func<int, int, Color32> colour)
    {
        var texture = new Texture2D(width, height);
        texture.SetPixels32(Enumerable.Range(0, width * height).Select(i => colour(i % width, i / width)).ToArray());
        return texture;
    }

    /// <summary>A size x size white picture with a black vertical line at x = line, as a PNG.</summary>
    protected static byte[] PageWithLine(int size, int line) => Picture(size, size, (x, y) => x == line ? Black : White).EncodeToPNG();

    protected static void AssertColour(Color32 expected, Color32 actual) => Assert.Equal(expected.ToString(), actual.ToString());
}
