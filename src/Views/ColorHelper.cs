/*
 * Darkens a colour by scaling R, G and B by (100 - percent) / 100 and keeping alpha. For example,
 * a percent of 30 keeps each channel at 70%.
 */
using Xamarin.Forms;

namespace Velrivel.Views.Helper
{
	public static class ColorHelper
	{
		public static Color DarkenColor(Color color, int percent)
		{
			double factor = (100 - percent) / 100.0;
			return new Color(color.R * factor, color.G * factor, color.B * factor, color.A);
		}
	}
}
