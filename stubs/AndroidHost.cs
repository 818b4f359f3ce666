// Stand-in for the Android device (no Android API): it makes the calls that Android makes on an
// activity and shows what the app handed it. A new AndroidHost is a fresh install and process.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Firebase.Messaging;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace Stubs
{
	public class AndroidHost
	{
		public AndroidHost()
		{
			Current = this;
			Application.Context = new Application();
			AppCenter.AppSecret = null;
			AppCenter.Services = new Type[0];
			Crashes.TrackedErrors.Clear();
			FirebaseMessaging.Instance = new FirebaseMessaging();
		}

		public static AndroidHost Current { get; private set; }

		public string AssetsFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
		public ConcurrentDictionary<string, SharedPreferences> Preferences { get; } = new ConcurrentDictionary<string, SharedPreferences>();
		public NotificationManager NotificationManager { get; } = new NotificationManager();

		public T Launch<T>(Intent intent) where T : Activity, new()
		{
			T activity = new T();
			activity.Launch(intent);
			return activity;
		}

		public void DeliverNewIntent(Activity activity, Intent intent)
		{
			activity.NewIntent(intent);
		}

		public void DeliverActivityResult(Activity activity, int requestCode, Result resultCode, Intent data)
		{
			activity.ActivityResult(requestCode, resultCode, data);
		}

		public void DeliverPermissionsResult(Activity activity, int requestCode, string[] permissions, Permission[] grantResults)
		{
			activity.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		// Returns whether the app marked the exception handled.
		public bool RaiseUnhandledException(Exception exception)
		{
			return AndroidEnvironment.Raise(exception);
		}
	}
}
