using UnityEngine;

/// <summary>
/// Resizes a texture in place, each new pixel sampled bilinearly from the four old pixels around
/// it.
/// </summary>
public class TextureScale {

	public static void Bilinear(Texture2D tex, int width, int height){
		int oldWidth = tex.width;
		int oldHeight = tex.height;
		Color[] oldPixels = tex.GetPixels();
		Color[] newPixels = new Color[width * height];
		// Maps the new pixel grid onto the old one, corner to corner.
		float ratioX = width > 1 ? (oldWidth - 1) / (float)(width - 1) : 0;
		float ratioY = height > 1 ? (oldHeight - 1) / (float)(height - 1) : 0;
		for(int y = 0; y < height; y++){
			float sy = y * ratioY;
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, oldHeight - 1);
			float fy = sy - y0;
			for(int x = 0; x < width; x++){
				float sx = x * ratioX;
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, oldWidth - 1);
				float fx = sx - x0;
				Color bottom = oldPixels[y0 * oldWidth + x0] * (1 - fx) + oldPixels[y0 * oldWidth + x1] * fx;
				Color top = oldPixels[y1 * oldWidth + x0] * (1 - fx) + oldPixels[y1 * oldWidth + x1] * fx;
				newPixels[y * width + x] = bottom * (1 - fy) + top * fy;
			}
		}
		tex.Resize(width, height);
		tex.SetPixels(newPixels);
		tex.Apply();
	}
}
