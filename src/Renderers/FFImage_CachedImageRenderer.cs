/*
 * Makes this CachedImageRenderer subclass the registered Xamarin.Forms handler for CachedImage,
 * overriding any earlier registration for that type.
 */
using Android.Content;
using FFImageLoading.Forms;
using FFImageLoading.Forms.Platform;
using Xamarin.Forms.Internals;

namespace Velrivel.Droid.Renderers
{
	public class FFImage_CachedImageRenderer : CachedImageRenderer
	{
		public FFImage_CachedImageRenderer(Context context) : base(context)
		{
		}

		public static void OverrideDefaultFastRenderer()
		{
			Registrar.Registered.Register(typeof(CachedImage), typeof(FFImage_CachedImageRenderer));
		}
	}
}
