/*
 * Holds a color as four floats in the 0–1 range, built from a System.Drawing.Color or from float
 * or byte RGB parts, with alpha set to 1 for the RGB forms.
 */
using System.Drawing;

namespace GLChart
{
	public struct GLColor
	{
		public float R;
		public float G;
		public float B;
		public float A;
	
		public static GLColor FromColor(Color c)
		{
			int argb = c.ToArgb();
			// Each channel byte is divided by 255, so 0x80 gives about 0.502.
			return new GLColor() { A = ((argb >> 24) & 0xFF)/255f, R = ((argb >> 16) & 0xFF)/255f, G = ((argb >> 8) & 0xFF)/255f, B = ((argb >> 0) & 0xFF)/255f};
		}

		public static GLColor FromColor(Color c, float mult)
		{
			GLColor result = GLColor.FromColor(c);
			// Alpha is not scaled, and only values above 1 are clamped, so 0.8 times 1.5 becomes
			// 1.0.
			result.R *= mult;
			if(result.R > 1.0f) result.R = 1.0f;
			result.G *= mult;
			if(result.G > 1.0f) result.G = 1.0f;
			result.B *= mult;
			if(result.B > 1.0f) result.B = 1.0f;
			return result;
		}
	
		public static GLColor FromRGB(float r, float g, float b)
		{
			return new GLColor() { R = r, G = g, B = b, A = 1.0f };
		}

		public static GLColor FromRGB(byte r, byte g, byte b)
		{
			return new GLColor() { R = r/255f, G = g/255f, B = b/255f, A = 1.0f };
		}
	}
}
