/*
 * Performs a scanline flood fill on a DrawableTextureContainer's pixel array, replacing the
 * connected region that has the start pixel's RGB color with a new color. Pixels are addressed as
 * x plus offsetTable[y]. A queue holds seed pixels; each seed is painted and its row is extended
 * left and right, queuing at most one seed per run of matching pixels above and below. The whole
 * container is marked dirty at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FillAlgorithm {

	public static Color32 BLACK = new Color32(0,0,0,255);
	public static Color32 WHITE = new Color32(255,255,255,255);

	public class imgPixel {
		public int x;
		public int y;

		public imgPixel(int _x, int _y) {
			x = _x;
			y = _y;
		}
	}

	public FillAlgorithm() {

	}

	public bool compare(Color32 c1, Color32 c2) {
		// Compares red, green and blue only and ignores alpha, so a transparent black pixel counts
		// as BLACK.
		if (c1.b != c2.b)
			return false;
		if (c1.r != c2.r)
			return false;
		if (c1.g != c2.g)
			return false;
		return true;
	}

	public bool fillImageWithContainer(int x, int y, DrawableTextureContainer image, Color32 color, bool drawOnBlack) {

		int width = image.getWidth();
		int height = image.getHeight();

		if (x<0 || x>=width)
			return false;
		if (y<0 || y>=height)
			return false;

		Color32 originColor = image.pixels[x+image.offsetTable[y]];
		// Returns false without painting when the start pixel already has the fill color, since
		// painted pixels would still match originColor and keep being queued.
		if(compare(originColor, color))
			return false;
		// Black pixels act as outlines and are left alone unless drawOnBlack is set.
		if(compare(originColor, BLACK) && !drawOnBlack)
			return false;


		int steps = 0;
		// Caps the number of dequeued seeds; when the cap is hit the loop stops and the region may
		// be only partly filled, yet the method still marks the container dirty and returns true.
		int max_steps = 256000;

		Queue<imgPixel> currentPixels = new Queue<imgPixel>();
		currentPixels.Enqueue(new imgPixel(x, y));


		do {
			if (steps++ > max_steps) {
				break;
			}

			imgPixel current_pixel = currentPixels.Dequeue();
			
			// A seed can be painted by another row's scan after it was queued; such entries no
			// longer match and are skipped here.
			if (compare(image.pixels[current_pixel.x+image.offsetTable[current_pixel.y] ], originColor)) {
				image.pixels[ current_pixel.x+image.offsetTable[current_pixel.y] ] = color;

				bool up = true;		// Zezwala na zapamietanie kolejnego pixela w góre	
				bool down = true;	// Zezwala na zapamietanie kolejnego pixela w dół

				#region Czy zapamiętać góre i dół
				// Up means y+1. Queuing the pixel directly above or below clears up or down, so
				// the row scans do not queue the same run again right beside it.
				if (current_pixel.y+1 < height && compare(image.pixels[ current_pixel.x+image.offsetTable[current_pixel.y+1] ], originColor)) {
					currentPixels.Enqueue(new imgPixel(current_pixel.x, current_pixel.y+1));
					up = false;
				}

				if (current_pixel.y-1 >= 0 && compare(image.pixels[ current_pixel.x+image.offsetTable[current_pixel.y-1] ], originColor)) {
					currentPixels.Enqueue(new imgPixel(current_pixel.x, current_pixel.y-1));
					down = false;
				}
				#endregion


				#region LEFT
				int x1 = current_pixel.x-1;
				bool can_down = down;
				bool can_up = up;
				// Walks left until a non-matching pixel or the edge. can_up and can_down allow one
				// seed per run: queuing turns them off and a non-matching neighbor turns them on
				// again, so neighbors match, match, wall, match queue two seeds, at the first and
				// fourth pixels.
				while (x1 >= 0) {
					if (compare(image.pixels[ x1+image.offsetTable[current_pixel.y] ], originColor)) {
						image.pixels[ x1+image.offsetTable[current_pixel.y] ] = color;

						// Czy tutaj wrzucać kwadraty?
						if (current_pixel.y > 0) {
							if (compare(image.pixels[ x1+image.offsetTable[current_pixel.y-1] ], originColor)) {
								if (can_down) {
									currentPixels.Enqueue(new imgPixel(x1, current_pixel.y-1));
									can_down = false;
								}
							} else {
								can_down = true;
							}
						}
						if (current_pixel.y < height-1) {
							if (compare(image.pixels[ x1+image.offsetTable[current_pixel.y+1] ], originColor)) {
								if (can_up) {
									currentPixels.Enqueue(new imgPixel(x1, current_pixel.y+1));
									can_up = false;
								}
							} else {
								can_up = true;
							}
						}


						x1--;
					} else
						break;
				}
				#endregion

				#region RIGHT
				// The right scan starts again from the start pixel's up and down state, not from
				// where the left scan ended.
				x1 = current_pixel.x+1;
				can_down = down;
				can_up = up;
				while (x1 < width) {
					if (compare(image.pixels[ x1+image.offsetTable[current_pixel.y] ], originColor)) {
						image.pixels[ x1+image.offsetTable[current_pixel.y] ] = color;

						// Czy tutaj wrzucać kwadraty?
						if (current_pixel.y > 0) {
							if (compare(image.pixels[ x1+image.offsetTable[current_pixel.y-1] ], originColor)) {
								if (can_down) {
									currentPixels.Enqueue(new imgPixel(x1, current_pixel.y-1));
									can_down = false;
								}
							} else {
								can_down = true;
							}
						}
						if (current_pixel.y < height-1) {
							if (compare(image.pixels[ x1+image.offsetTable[current_pixel.y+1] ], originColor)) {
								if (can_up) {
									currentPixels.Enqueue(new imgPixel(x1, current_pixel.y+1));
									can_up = false;
								}
							} else {
								can_up = true;
							}
						}


						x1++;
					} else
						break;
				}
				#endregion

			} else {

			}
		} while(currentPixels.Count > 0);


		// MARK AS DIRTY
		image.MarkFullAsDirty();

		return true;
	}
}
