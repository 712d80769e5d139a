/*
 * Builds a summed-area table of gray values, padded with a zero row and column, so any rectangle's
 * mean takes four lookups.
 */
using UnityEngine;


public class IntegralImage {
	
	int height;
	int width;
	float[,] image;

	public IntegralImage(DrawableTextureContainer container) {
		width = container.getWidth();
		height = container.getHeight();
		image = new float[width+1, height+1];

		for (int y=1; y<height+1; y++) {
			float sum = 0;
			for (int x=1; x<width+1; x++) {
				sum = sum + container.getGrayFloat(x-1,y-1);
				image[x,y] = sum + image[x, y-1];
			}
		}
	}

	public int Width {
		get {
			return this.width;
		}
	}

	public int Height {
		get {
			return this.height;
		}
	}

	public float getRectangleMeanUnsafe(int x1, int y1, int x2, int y2) {
		x2++;
		y2++;

		// Corners are inclusive and unchecked; for x1=y1=0, x2=y2=1 the 2x2 sum is
		// image[2,2]+image[0,0]-image[0,2]-image[2,0], divided by 4.
		return (image[x2, y2]+image[x1, y1]-image[x1,y2]-image[x2,y1])/((x2-x1)*(y2-y1));

	}
}
