// Stand-ins for services that can't be had here: Firebase (with the Google Play services Task), App
// Center and MSAL's Android AuthenticationContinuationHelper. They record what the app hands them.
using Android.App;
using Android.Content;
using System;
using System.Collections.Generic;

namespace Android.Gms.Tasks
{
	public interface IOnCompleteListener
	{
		void OnComplete(Task task);
	}

	public class Task : Java.Lang.Object
	{
		internal Task(Java.Lang.Object result, Java.Lang.Exception exception = null)
		{
			Result = result;
			Exception = exception;
		}

		public Java.Lang.Object Result { get; }
		public Java.Lang.Exception Exception { get; }
		public bool IsSuccessful => Exception == null;

		public Task AddOnCompleteListener(IOnCompleteListener listener)
		{
			listener.OnComplete(this);
			return this;
		}
	}
}

namespace Firebase
{
	// The app names only its namespace.
	public class FirebaseApp : Java.Lang.Object
	{
	}
}

namespace Firebase.Analytics
{
	public class FirebaseAnalytics : Java.Lang.Object
	{
		public static FirebaseAnalytics GetInstance(Context context)
		{
			return new FirebaseAnalytics();
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessaging : Java.Lang.Object
	{
		// One token for this install, made when it is first asked for.
		private readonly Lazy<string> token = new Lazy<string>(() => Guid.NewGuid().ToString("N"));

		public static FirebaseMessaging Instance { get; internal set; }

		public bool AutoInitEnabled { get; set; }
		public bool Offline { get; set; }
		public int TokenRequests { get; private set; }

		public Android.Gms.Tasks.Task GetToken()
		{
			TokenRequests++;
			if (Offline)
				return new Android.Gms.Tasks.Task(null, new Java.Lang.Exception());
			return new Android.Gms.Tasks.Task(new Java.Lang.String(token.Value));
		}
	}
}

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static string AppSecret { get; internal set; }
		public static Type[] Services { get; internal set; } = new Type[0];

		public static void Start(string appSecret, params Type[] services)
		{
			AppSecret = appSecret;
			Services = services;
		}
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public class Analytics
	{
	}
}

namespace Microsoft.AppCenter.Crashes
{
	public class Crashes
	{
		public static List<Exception> TrackedErrors { get; } = new List<Exception>();

		// Reported only once App Center has started with Crashes, as with the real one.
		public static void TrackError(Exception exception)
		{
			if (Array.IndexOf(AppCenter.Services, typeof(Crashes)) >= 0)
				TrackedErrors.Add(exception);
		}
	}
}

namespace Microsoft.Identity.Client
{
	public static class AuthenticationContinuationHelper
	{
		public static List<(int RequestCode, Result ResultCode, Intent Data)> Results { get; } = new List<(int, Result, Intent)>();

		public static void SetAuthenticationContinuationEventArgs(int requestCode, Result resultCode, Intent data)
		{
			Results.Add((requestCode, resultCode, data));
		}
	}
}
