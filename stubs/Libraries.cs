// Stand-ins for the Android parts of Rg.Plugins.Popup, FFImageLoading, ZXing.Net.Mobile,
// PdfSharp.Xamarin.Forms and Plugin.CurrentActivity: the members called, with their real signatures.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System.Collections.Generic;

namespace Rg.Plugins.Popup
{
	public static class Popup
	{
		public static void Init(Context context, Bundle bundle)
		{
		}
	}
}

namespace FFImageLoading.Forms
{
	public class CachedImage : Xamarin.Forms.View
	{
	}
}

namespace FFImageLoading.Forms.Platform
{
	public class CachedImageRenderer : Xamarin.Forms.IRegisterable
	{
		public CachedImageRenderer(Context context)
		{
		}

		public static void Init(bool? enableFastRenderer)
		{
		}
	}
}

namespace ZXing.Net.Mobile.Forms.Android
{
	public static class Platform
	{
		public static void Init()
		{
		}
	}
}

namespace ZXing.Net.Mobile.Android
{
	public static class PermissionsHandler
	{
		// The results handed on, by request code.
		public static Dictionary<int, Permission[]> Results { get; } = new Dictionary<int, Permission[]>();

		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
			Results[requestCode] = grantResults;
		}
	}
}

namespace PdfSharp.Xamarin.Forms.Droid
{
	public static class Platform
	{
		public static void Init()
		{
		}
	}
}

namespace Plugin.CurrentActivity
{
	// The app names only its namespace.
	public class CrossCurrentActivity
	{
	}
}
