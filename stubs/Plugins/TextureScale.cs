// Stand-in for the TextureScale helper script: a bilinear resize of a texture's pixels in place.
using UnityEngine;

public class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] source = tex.GetPixels();
		int w = tex.width, h = tex.height;
		Color[] result = new Color[newWidth * newHeight];
		float ratioX = newWidth > 1 ? (w - 1f) / (newWidth - 1) : 0f, ratioY = newHeight > 1 ? (h - 1f) / (newHeight - 1) : 0f;
		for (int y = 0; y < newHeight; y++)
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * ratioX, fy = y * ratioY;
				int x0 = (int)fx, y0 = (int)fy, x1 = System.Math.Min(x0 + 1, w - 1), y1 = System.Math.Min(y0 + 1, h - 1);
				float u = fx - x0, v = fy - y0;
				result[y * newWidth + x] = Mix(Mix(source[y0 * w + x0], source[y0 * w + x1], u), Mix(source[y1 * w + x0], source[y1 * w + x1], u), v);
			}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}

	static Color Mix(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
