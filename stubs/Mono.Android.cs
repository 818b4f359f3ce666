// Stand-in for Mono.Android, the Android API: the members that the app calls, with their real names
// and signatures. What the app hands them is recorded for the host (AndroidHost.cs) to show.
using Android.App;
using Android.Content.PM;
using Android.OS;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Stubs;

namespace Java.Lang
{
	public class Object
	{
	}

	public class String : Object
	{
		private readonly string value;

		public String(string value)
		{
			this.value = value;
		}

		public override string ToString()
		{
			return value;
		}
	}

	public class Exception : System.Exception
	{
	}
}

namespace Android.Runtime
{
	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(System.Exception exception)
		{
			Exception = exception;
		}

		public System.Exception Exception { get; }
		public bool Handled { get; set; }
	}

	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		internal static bool Raise(System.Exception exception)
		{
			RaiseThrowableEventArgs args = new RaiseThrowableEventArgs(exception);
			UnhandledExceptionRaiser?.Invoke(null, args);
			return args.Handled;
		}
	}

	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName)
		{
		}

		public bool IsApplication { get; set; }
	}
}

namespace Android.OS
{
	public enum BuildVersionCodes
	{
		Lollipop = 21,
		M = 23,
		O = 26
	}

	public static class Build
	{
		public static class VERSION
		{
			// Settable, to act as an older or newer device; ANDROID_SDK_INT sets it for the start.
			public static BuildVersionCodes SdkInt { get; set; } = (BuildVersionCodes)int.Parse(Environment.GetEnvironmentVariable("ANDROID_SDK_INT") ?? "34");
		}
	}

	public class Bundle
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public string GetString(string key)
		{
			return values.TryGetValue(key, out string value) ? value : null;
		}

		public void PutString(string key, string value)
		{
			values[key] = value;
		}
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		SingleTop = 1
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenSize = 1024
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}
}

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0
	}

	public class Context : Java.Lang.Object
	{
		public const string NotificationService = "notification";

		public Android.Content.Res.AssetManager Assets => new Android.Content.Res.AssetManager();
		public ContentResolver ContentResolver => new ContentResolver();

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			return AndroidHost.Current.Preferences.GetOrAdd(name, _ => new SharedPreferences());
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			// Any name other than "notification" gives null here, whereas Android returns the
			// matching system service for many other names.
			return name == NotificationService ? AndroidHost.Current.NotificationManager : null;
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		void Apply();
	}

	// One preferences file: the store and, as Edit returns it, its editor.
	public class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		public ConcurrentDictionary<string, string> Values { get; } = new ConcurrentDictionary<string, string>();

		public string GetString(string key, string defValue)
		{
			return Values.TryGetValue(key, out string value) ? value : defValue;
		}

		public ISharedPreferencesEditor Edit()
		{
			return this;
		}

		public ISharedPreferencesEditor PutString(string key, string value)
		{
			// Writes straight into the store, so a value is visible before Apply; on Android,
			// editor changes take effect only on apply or commit.
			Values[key] = value;
			return this;
		}

		public void Apply()
		{
		}
	}

	public class ContentResolver
	{
		// Opens the file that a file: Uri names.
		public Stream OpenInputStream(Android.Net.Uri uri)
		{
			// Opens only the local file that a file: Uri names, unlike Android, which also
			// resolves content: Uris through their providers.
			return File.OpenRead(new System.Uri(uri.ToString()).LocalPath);
		}
	}

	public class Intent
	{
		public Bundle Extras { get; private set; }
		public Android.Net.Uri Data { get; private set; }

		public Intent PutExtra(string name, string value)
		{
			Extras = Extras ?? new Bundle();
			Extras.PutString(name, value);
			return this;
		}

		public Intent SetData(Android.Net.Uri data)
		{
			Data = data;
			return this;
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		// The app's assets, as the build copies them beside the app.
		public Stream Open(string fileName)
		{
			return File.OpenRead(Path.Combine(AndroidHost.Current.AssetsFolder, fileName));
		}
	}
}

namespace Android.Net
{
	public class Uri
	{
		private string uriString;

		public static Uri Parse(string uriString)
		{
			return new Uri { uriString = uriString };
		}

		public override string ToString()
		{
			return uriString;
		}
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		private readonly int argb;

		public Color(int r, int g, int b, int a)
		{
			argb = a << 24 | r << 16 | g << 8 | b;
		}

		public int ToArgb()
		{
			return argb;
		}
	}
}

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
	}

	public class Window
	{
		public int StatusBarColor { get; private set; }

		public void SetStatusBarColor(Android.Graphics.Color color)
		{
			StatusBarColor = color.ToArgb();
		}
	}
}

namespace Android.Widget
{
	public class Toolbar : Android.Views.View
	{
	}
}

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Icon { get; set; }
		public string Theme { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool MainLauncher { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public bool Exported { get; set; }
		public bool ResizeableActivity { get; set; }
	}

	public class Application : Android.Content.Context
	{
		public static Android.Content.Context Context { get; internal set; }
	}

	public class Activity : Android.Content.Context
	{
		public virtual Android.Content.Intent Intent { get; set; }
		public Android.Views.Window Window { get; } = new Android.Views.Window();
		// The permissions asked for, by request code.
		public Dictionary<int, string[]> RequestedPermissions { get; } = new Dictionary<int, string[]>();

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnNewIntent(Android.Content.Intent intent)
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}

		// No layout is inflated here, so no view is found.
		public T FindViewById<T>(int id) where T : Android.Views.View
		{
			return null;
		}

		public void RequestPermissions(string[] permissions, int requestCode)
		{
			// Only records the request. No result arrives unless the host delivers one, whereas
			// Android prompts the user and then calls OnRequestPermissionsResult itself.
			RequestedPermissions[requestCode] = permissions;
		}

		internal void Launch(Android.Content.Intent intent)
		{
			Intent = intent;
			OnCreate(null);
			OnStart();
			OnResume();
		}

		internal void NewIntent(Android.Content.Intent intent)
		{
			OnNewIntent(intent);
		}

		internal void ActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
		{
			OnActivityResult(requestCode, resultCode, data);
		}
	}

	public class NotificationChannel : Java.Lang.Object
	{
		/// <summary>
		/// The importance is ignored here; Android keeps it on the channel.
		/// </summary>
		public NotificationChannel(string id, string name, NotificationImportance importance)
		{
			Id = id;
			Name = name;
		}

		public string Id { get; }
		public string Name { get; }
	}

	public enum NotificationImportance
	{
		Default = 3
	}

	public class NotificationManager : Java.Lang.Object
	{
		public IList<NotificationChannel> NotificationChannels { get; } = new List<NotificationChannel>();

		public void CreateNotificationChannel(NotificationChannel channel)
		{
			// Adds another entry even for an id that is already present, whereas Android keeps one
			// channel per id.
			NotificationChannels.Add(channel);
		}
	}
}
