/*
 * Drives MainActivity through the AndroidHost stub and checks what it hands the stubbed Android,
 * Forms and service APIs. Tests that need another install, API level or config replace host before
 * launching again. Parallel runs are disabled because the app, Forms and the stubs share static
 * state such as Application.Current, Build.VERSION.SdkInt, App Center and ServicePointManager's
 * callback.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using FFImageLoading.Forms;
using Firebase.Messaging;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.Identity.Client;
using Newtonsoft.Json.Linq;
using PdfImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;
using Stubs;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Velrivel.App;
using Velrivel.App.Droid;
using Velrivel.App.Droid.Implementations.PdfSharp;
using Velrivel.AppLogic.Base;
using Velrivel.Droid;
using Velrivel.Droid.Helpers;
using Velrivel.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using ZXing.Net.Mobile.Android;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Each test starts on a fresh install with API 34.
	public class AppTests
	{
		/// <summary>
		/// A new AndroidHost replaces the preferences, notification manager and Firebase instance,
		/// and clears App Center's secret, services and tracked errors.
		/// </summary>
		private AndroidHost host = new AndroidHost();

		public AppTests()
		{
			// SdkInt is static and some tests lower it, so each test instance sets it back.
			Build.VERSION.SdkInt = (BuildVersionCodes)34;
		}

		private static TabbedPage Tabs => (TabbedPage)Xamarin.Forms.Application.Current.MainPage;

		private static string Stored(string key)
		{
			return App.LocalData.GetStringWithoutPrefix(key);
		}

		/// <summary>
		/// Extras come as name/value pairs, so the array must have an even count.
		/// </summary>
		private MainActivity Launch(params string[] extras)
		{
			Intent intent = new Intent();
			for (int i = 0; i < extras.Length; i += 2)
				intent.PutExtra(extras[i], extras[i + 1]);
			return host.Launch<MainActivity>(intent);
		}

		/// <summary>
		/// Copies the shipped AppConfig.json with the given AppType and flags into a new temp
		/// assets folder. It then launches on a fresh host that reads from there and returns the
		/// secret App Center started with, or null if it did not start.
		/// </summary>
		private string AppCenterSecretWith(string appType, bool isContainer, bool testEnvironment)
		{
			JObject config = JObject.Parse(File.ReadAllText(Path.Combine(host.AssetsFolder, "AppConfig.json")));
			config["AppType"] = appType;
			config["Values"]["IsContainer"] = isContainer;
			config["Values"]["AppUseTestEnvironment"] = testEnvironment;
			// The fresh host comes first, because its AssetsFolder is both where the edited config
			// is written and where Launch reads it.
			host = new AndroidHost { AssetsFolder = Directory.CreateTempSubdirectory().FullName };
			File.WriteAllText(Path.Combine(host.AssetsFolder, "AppConfig.json"), config.ToString());
			Launch();
			return AppCenter.AppSecret;
		}

		[Fact]
		public void LaunchBuildsOneTabPerSectionAndInitialisesThePlugins()
		{
			Launch();

			// The tabs follow the shipped config's sections in order, and the first tab is
			// current.
			Assert.Equal(new[] { "News", "Events", "Portal" }, Tabs.Children.Select(page => page.Title));
			Assert.Equal("News", Tabs.CurrentPage.Title);
			Assert.IsType<ImageSourceImpl>(PdfImageSource.ImageSourceImpl);
			Assert.Equal(typeof(FFImage_CachedImageRenderer), Registrar.Registered.GetHandlerType(typeof(CachedImage)));
			// Single also proves that exactly one channel was created.
			Assert.Equal("Velrivel", host.NotificationManager.NotificationChannels.Single().Id);

			host = new AndroidHost();
			// API 25 is below O, so PushHelper returns before creating a channel.
			Build.VERSION.SdkInt = (BuildVersionCodes)25;
			Launch();
			Assert.Empty(host.NotificationManager.NotificationChannels);
		}

		[Fact]
		public void AppCenterStartsWithTheSecretThatTheConfigSelects()
		{
			// As these cases show, the test-environment flag selects the test secret, a container
			// build selects the secret for its AppType, and plain Portal with neither flag starts
			// nothing.
			Assert.Equal("<APPCENTER_TEST_SECRET>", AppCenterSecretWith("Portal_WAZ", false, true));
			Assert.Equal("<APPCENTER_SECRET_PORTAL_WAZ>", AppCenterSecretWith("Portal_WAZ", true, false));
			Assert.Null(AppCenterSecretWith("Portal", false, false));
		}

		[Fact]
		public void UnhandledAndroidExceptionIsReportedAndMarkedHandled()
		{
			Launch();
			Exception exception = new InvalidOperationException("crash");

			// RaiseUnhandledException returns the Handled flag from the event args, so true means
			// the app's handler set it.
			Assert.True(host.RaiseUnhandledException(exception));
			Assert.Contains(exception, Crashes.TrackedErrors);
		}

		[Fact]
		public void OlderDevicesAcceptOnlyCertificatesWithoutErrorsOrWithThePinnedThumbprint()
		{
			// The callback is process-wide, so it is cleared before the first launch and again at
			// the end.
			ServicePointManager.ServerCertificateValidationCallback = null;
			Launch();
			// On API 34 no callback is installed, which leaves the system check in place.
			Assert.Null(ServicePointManager.ServerCertificateValidationCallback);

			Build.VERSION.SdkInt = BuildVersionCodes.M;
			Launch();
			RemoteCertificateValidationCallback callback = ServicePointManager.ServerCertificateValidationCallback;
			// A throwaway self-signed certificate does not carry the pinned thumbprint. It is
			// accepted only when there are no policy errors and refused when there are chain
			// errors.
			X509Certificate certificate = new CertificateRequest("CN=other", ECDsa.Create(), HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1));
			Assert.True(callback(null, certificate, null, SslPolicyErrors.None));
			Assert.False(callback(null, certificate, null, SslPolicyErrors.RemoteCertificateChainErrors));
			ServicePointManager.ServerCertificateValidationCallback = null;
		}

		[Fact]
		public void NotificationTapWhileRunningStoresItsIdsAndOpensItsSection()
		{
			MainActivity activity = Launch();

			// The SectionId, ContentId, ChatId and GroupId extras map onto the NOTIFICATION_ keys,
			// and the section id is stored under both section keys.
			host.DeliverNewIntent(activity, new Intent().PutExtra("SectionId", "events").PutExtra("ContentId", "7").PutExtra("ChatId", "8").PutExtra("GroupId", "9"));

			Assert.Equal("events", Stored(LocalData.NOTIFICATION_SECTIONID));
			Assert.Equal("events", Stored(LocalData.NOTIFICATION_ICON_SECTIONID));
			Assert.Equal("7", Stored(LocalData.NOTIFICATION_CONTENTID));
			Assert.Equal("8", Stored(LocalData.NOTIFICATION_CHATID));
			Assert.Equal("9", Stored(LocalData.NOTIFICATION_GROUPID));
			// The switch goes by section id, so "events" selects the Events tab.
			Assert.Equal("Events", Tabs.CurrentPage.Title);
		}

		[Fact]
		public void PushIntegrationWithoutSectionOpensThePortalSection()
		{
			// A PI extra with no SectionId falls back to the section id "portal".
			Launch("PI", "1");

			Assert.Equal("portal", Stored(LocalData.NOTIFICATION_SECTIONID));
			Assert.Equal("portal", Stored(LocalData.NOTIFICATION_ICON_SECTIONID));
			Assert.Equal("Portal", Tabs.CurrentPage.Title);
		}

		[Fact]
		public void StartStoresAndMarksThePushTokenOnce()
		{
			Launch();
			// The token is fetched in the background, so the test waits up to five seconds for the
			// flag.
			Assert.True(SpinWait.SpinUntil(() => App.LocalData.GetBoolWithoutPrefix(LocalData.ISFIREBASEPUSHTOKEN), 5000));
			// The Firebase stub's token is a Guid in "N" format: 32 lower-case hex digits.
			Assert.Matches("^[0-9a-f]{32}$", Stored(LocalData.PUSHTOKEN));

			host = new AndroidHost();
			// With a token already stored and flagged, launching keeps it; the sleep gives any
			// background fetch time to run.
			App.LocalData.PutStringWithoutPrefix(LocalData.PUSHTOKEN, "earlier");
			App.LocalData.PutStringWithoutPrefix(LocalData.ISFIREBASEPUSHTOKEN, bool.TrueString);
			Launch();
			Thread.Sleep(200);
			Assert.Equal("earlier", Stored(LocalData.PUSHTOKEN));

			host = new AndroidHost();
			// Offline makes GetToken fail, and exactly one request is made within the wait.
			FirebaseMessaging.Instance.Offline = true;
			Launch();
			Thread.Sleep(200);
			Assert.Equal(1, FirebaseMessaging.Instance.TokenRequests);
		}

		[Fact]
		public void StatusBarTakesTheDarkenedNavigationBarColourFromLollipopOn()
		{
			// #2196F3 from the config, each channel at 70%.
			Assert.Equal(unchecked((int)0xFF1769AA), Launch().Window.StatusBarColor);

			// API 20 is below Lollipop, so the status bar colour is never set and stays 0.
			Build.VERSION.SdkInt = (BuildVersionCodes)20;
			Assert.Equal(0, Launch().Window.StatusBarColor);
		}

		[Fact]
		public async Task PickedImageHandsTheStreamOrNullToTheCaller()
		{
			MainActivity activity = Launch();
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "picture");

			// Each pick needs a new completion source. A result under PickImageId completes it
			// with a stream opened from the file: Uri in the data.
			activity.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();
			host.DeliverActivityResult(activity, MainActivity.PickImageId, Result.Ok, new Intent().SetData(Android.Net.Uri.Parse(new Uri(file).AbsoluteUri)));
			using (StreamReader reader = new StreamReader(await activity.PickImageTaskCompletionSource.Task))
				Assert.Equal("picture", reader.ReadToEnd());

			activity.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();
			// A cancelled pick with no data completes with null rather than an exception.
			host.DeliverActivityResult(activity, MainActivity.PickImageId, Result.Canceled, null);
			Assert.Null(await activity.PickImageTaskCompletionSource.Task);
		}

		[Fact]
		public async Task DeviceUnlockCompletesWithWhetherItWasConfirmed()
		{
			MainActivity activity = Launch();

			IDeviceImpl.KeyguardUnlockTask = new TaskCompletionSource<bool>();
			// Results under request code 167 complete the unlock source: Ok with true and Canceled
			// with false.
			host.DeliverActivityResult(activity, 167, Result.Ok, null);
			Assert.True(await IDeviceImpl.KeyguardUnlockTask.Task);

			IDeviceImpl.KeyguardUnlockTask = new TaskCompletionSource<bool>();
			host.DeliverActivityResult(activity, 167, Result.Canceled, null);
			Assert.False(await IDeviceImpl.KeyguardUnlockTask.Task);
		}

		[Fact]
		public void EveryActivityResultReachesTheSignInHelper()
		{
			MainActivity activity = Launch();
			Intent data = new Intent();
			activity.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();

			// A result that the image pick already consumed is still forwarded to
			// AuthenticationContinuationHelper.
			host.DeliverActivityResult(activity, MainActivity.PickImageId, Result.Canceled, data);

			Assert.Equal((MainActivity.PickImageId, Result.Canceled, data), AuthenticationContinuationHelper.Results.Last());
		}

		[Fact]
		public async Task PermissionRequestCompletesWithWhetherAllWereGranted()
		{
			MainActivity activity = Launch();

			Task<bool> camera = RequestPermissionsHelper.RequestPermissionsAsync("android.permission.CAMERA");
			// The code comes from RequestPermissionsHelper's counter, so the test reads back the
			// code that the activity recorded.
			int cameraCode = activity.RequestedPermissions.Keys.Single();
			Permission[] granted = { Permission.Granted };
			host.DeliverPermissionsResult(activity, cameraCode, activity.RequestedPermissions[cameraCode], granted);
			Assert.True(await camera);
			// The same result array is also handed to ZXing's PermissionsHandler.
			Assert.Same(granted, PermissionsHandler.Results[cameraCode]);

			Task<bool> both = RequestPermissionsHelper.RequestPermissionsAsync("android.permission.CAMERA", "android.permission.RECORD_AUDIO");
			// Max picks the newest request, since the counter only rises.
			int bothCode = activity.RequestedPermissions.Keys.Max();
			host.DeliverPermissionsResult(activity, bothCode, activity.RequestedPermissions[bothCode], new[] { Permission.Granted, Permission.Denied });
			Assert.False(await both);

			Task<bool> interrupted = RequestPermissionsHelper.RequestPermissionsAsync("android.permission.CAMERA");
			// An empty result array, as for an interrupted request, counts as refused.
			host.DeliverPermissionsResult(activity, activity.RequestedPermissions.Keys.Max(), new string[0], new Permission[0]);
			Assert.False(await interrupted);
		}
	}
}
