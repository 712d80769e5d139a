using UnityEngine;

/// <summary>
/// The page being coloured: a flat copy of the texture's pixels, row y starting at offsetTable[y],
/// that FillAlgorithm paints and getTexture() writes back.
/// </summary>
public class DrawableTextureContainer
{
    /// <summary>
    /// A pixel is black when its grey lies more than this share below the mean of the square around
    /// it.
    /// </summary>
    private const float BRADLEY_THRESHOLD = 0.15f;
    private const float FIXED_THRESHOLD = 0.5f;

    public Color32[] pixels;
    public int[] offsetTable;
    private Texture2D texture;
    private int width;
    private int height;
    private bool dirty = false;

    /// <summary>
    /// With convertToPureBW every pixel becomes FillAlgorithm.BLACK or WHITE: by Bradley's adaptive
    /// threshold over a square with a side of an eighth of the width, or else by a fixed mid-grey.
    /// </summary>
    public DrawableTextureContainer(Texture2D tex, bool convertToPureBW, bool useBradleyForBW)
    {
        texture = tex;
        width = tex.width;
        height = tex.height;
        pixels = tex.GetPixels32();
        offsetTable = new int[height];
        for (int y = 0; y < height; y++)
        {
            offsetTable[y] = y * width;
        }

        if (convertToPureBW)
        {
            if (useBradleyForBW)
            {
                ConvertWithBradley();
            }
            else
            {
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = GrayOf(pixels[i]) < FIXED_THRESHOLD ? FillAlgorithm.BLACK : FillAlgorithm.WHITE;
                }
            }
            MarkFullAsDirty();
        }
    }

    private void ConvertWithBradley()
    {
        IntegralImage integral = new IntegralImage(this);
        int half = width / 16;
        Color32[] converted = new Color32[pixels.Length];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                float mean = integral.getRectangleMeanUnsafe(System.Math.Max(0, x - half), System.Math.Max(0, y - half),
                    System.Math.Min(width - 1, x + half), System.Math.Min(height - 1, y + half));
                bool black = getGrayFloat(x, y) < mean * (1f - BRADLEY_THRESHOLD);
                converted[x + offsetTable[y]] = black ? FillAlgorithm.BLACK : FillAlgorithm.WHITE;
            }
        }
        pixels = converted;
    }

    private static float GrayOf(Color32 c)
    {
        return (0.299f * c.r + 0.587f * c.g + 0.114f * c.b) / 255f;
    }

    public void MarkFullAsDirty()
    {
        dirty = true;
    }

    public Texture2D getTexture()
    {
        if (dirty)
        {
            texture.SetPixels32(pixels);
            texture.Apply();
            dirty = false;
        }
        return texture;
    }

    public int getWidth()
    {
        return width;
    }

    public int getHeight()
    {
        return height;
    }

    public bool IsInImageBounds(int x, int y)
    {
        return x >= 0 && x < width && y >= 0 && y < height;
    }

    public Color32 getPixelColor(int x, int y)
    {
        return pixels[x + offsetTable[y]];
    }

    public float getGrayFloat(int x, int y)
    {
        return GrayOf(getPixelColor(x, y));
    }

    /// <summary>
    /// Fills the area around (x, y) with the colour, without painting over the black outlines.
    /// </summary>
    public bool PaintBucketTool(int x, int y, Color32 color)
    {
        return new FillAlgorithm().fillImageWithContainer(x, y, this, color, false);
    }
}
