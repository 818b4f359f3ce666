// Stand-in for Xamarin.Forms' Android platform and Xamarin.Forms.Maps' Android part: what the app
// calls. Forms.Init sets up the real Xamarin.Forms core as the Android one does.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static void SetFlags(params string[] flags)
		{
			Device.SetFlags(flags);
		}

		public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
		{
			Device.PlatformServices = new PlatformServices();
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
		}

		private class SystemResourcesProvider : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources()
			{
				return new ResourceDictionary();
			}
		}

		private class PlatformServices : IPlatformServices
		{
			public bool IsInvokeRequired => false;
			public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
			public string RuntimePlatform => Device.Android;

			public void BeginInvokeOnMainThread(Action action)
			{
				// Runs the action at once on the calling thread, whereas Android posts it to the
				// UI thread.
				action();
			}

			public Assembly[] GetAssemblies()
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}

			public Ticker CreateTicker() => throw new NotSupportedException();
			public string GetHash(string input) => throw new NotSupportedException();
			public string GetMD5Hash(string input) => throw new NotSupportedException();
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
			public Color GetNamedColor(string name) => throw new NotSupportedException();
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
			public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
			public void OpenUriAction(Uri uri) => throw new NotSupportedException();
			public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
			public void QuitApplication() => throw new NotSupportedException();
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		public static int TabLayoutResource { get; set; }
		public static int ToolbarResource { get; set; }

		protected void LoadApplication(Application application)
		{
			// Only sets Application.Current; the real LoadApplication also builds the native views
			// for the application's main page.
			Application.Current = application;
		}
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color self)
		{
			return new global::Android.Graphics.Color((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
		}
	}
}

namespace Xamarin.Forms.Platform.Android.AppLinks
{
	// The app names only its namespace.
	public class AndroidAppLinks
	{
	}
}

namespace Xamarin.Forms.Maps
{
	// The app names only its namespace.
	public class Map : View
	{
	}
}

namespace Xamarin
{
	public static class FormsMaps
	{
		public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
		{
		}
	}
}
