/*
 * Boots the Xamarin.Forms app on Android, wires up crash reporting, platform plugins and push
 * notifications, and passes activity callbacks back into shared code. OnCreate attaches the
 * process-wide handlers once, repeats the per-activity setup on every creation, loads App, and
 * then reads any push payload from the launch intent. Push extras that arrive later through
 * OnNewIntent go through the same GetPushFromExtras path, which stores IDs in local data and
 * triggers the app's deeplink handling. OnStart refreshes the FCM token and the status bar color.
 * OnActivityResult completes pending tasks for image picking, keyguard unlock and authentication.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Maps;
using Android;
using System.Threading.Tasks;
using PdfSharp.Xamarin.Forms.Droid;
using ZXing.Net.Mobile.Android;
using ZXing.Net.Mobile.Forms.Android;
using Microsoft.AppCenter;
using Velrivel.App;
using Velrivel.AppLogic;
using Velrivel.AppLogic.Base;
using Velrivel.Droid;
using Velrivel.Droid.Renderers;
using Velrivel.App.Droid.PushControls;
using Velrivel.App.Droid.Implementations;
using Velrivel.Droid.Implementations.CustomActivities;
using Velrivel.Droid.Helpers;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MobileCMS_DTO;
using MobileCMS_DTO.Objects;
using Android.Widget;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System.Net;
using Velrivel.Core.Droid;
using Microsoft.Identity.Client;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using FFImageLoading.Forms.Platform;
using Xamarin.Forms.Platform.Android.AppLinks;
using Firebase;
using Android.Gms.Tasks;
using Firebase.Messaging;
using Xamarin.Forms.PlatformConfiguration;
using Velrivel.App.Droid.Implementations.PdfSharp;
using Firebase.Analytics;
using Android.Views;

namespace Velrivel.App.Droid
{
	/// <summary>
	/// SingleTop sends a new intent for an instance already on top to OnNewIntent instead of
	/// creating another activity. Handling orientation and screen size changes here keeps the
	/// activity from being recreated on rotation.
	/// </summary>
	[Activity(Icon = "@drawable/icon", Theme = "@style/CustomTheme", LaunchMode = LaunchMode.SingleTop, MainLauncher = true, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize, Exported = true, ResizeableActivity = true)]
	public class MainActivity : FormsAppCompatActivity
	{
		/// <summary>
		/// OnActivityResult matches this request code to route a picker result into
		/// PickImageTaskCompletionSource.
		/// </summary>
		public static readonly int PickImageId = 1000;
		/// <summary>
		/// The caller creates this before starting the picker. A fresh source is needed for each
		/// pick, because SetResult throws if the source is already completed.
		/// </summary>
		public TaskCompletionSource<global::System.IO.Stream> PickImageTaskCompletionSource { set; get; }

		private const string TAG = "CMSApp-GCM";
		/// <summary>
		/// Assigned in OnCreate after base.OnCreate, so it holds the most recently created activity
		/// and is null before the first one.
		/// </summary>
		internal static MainActivity Instance { get; private set; }
		/// <summary>
		/// Static so the process-wide handlers are attached only once when the activity is
		/// recreated; otherwise each OnCreate would add another subscription and every error would
		/// be reported repeatedly.
		/// </summary>
		private static bool crashHandlersAdded;

		protected override void OnCreate(Bundle bundle)
		{

			//https://docs.microsoft.com/en-us/xamarin/xamarin-forms/user-interface/controls/custom-renderers
			//https://devblogs.microsoft.com/xamarin/custom-swipeview-renderer/
			global::Xamarin.Forms.Forms.SetFlags("SwipeView_Experimental");

			//Analytics
			FirebaseAnalytics.GetInstance(this);

			if (!crashHandlersAdded)
			{
				crashHandlersAdded = true;
				AppDomain.CurrentDomain.UnhandledException += (s, e) =>
				{
					// The `as` cast yields null when the thrown object is not an Exception, so
					// null can reach TrackError here.
					Exception ex = e.ExceptionObject as Exception;
					Crashes.TrackError(ex);
					System.Console.WriteLine("UNHANDLED EXCEPTION " + ex);
				};

				AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) =>
				{
					// Marking the exception handled keeps the Android runtime from tearing down
					// the process after it is reported.
					e.Handled = true;
					Crashes.TrackError(e.Exception);
				};

				// Raised for faulted tasks whose exception was never observed, which usually shows
				// up only when the task is finalized.
				TaskScheduler.UnobservedTaskException += (sender, e) =>
				{
					AggregateException ex = e.Exception;
					Crashes.TrackError(ex);
					System.Console.WriteLine("UNHANDLED EXCEPTION " + ex);
				};
			}

			//https://developer.xamarin.com/guides/xamarin-forms/application-fundamentals/http-and-https/
			if (Android.OS.Build.VERSION.SdkInt <= Android.OS.BuildVersionCodes.M)
			{
				// Applies only on API 23 and below and replaces .NET certificate validation. A
				// chain with no policy errors passes; otherwise only a certificate whose hash
				// string equals the fixed value is accepted.
				ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
				{
					if (errors == SslPolicyErrors.None)
						return true;

					if (cert.GetCertHashString() == "FB8E888795B2058F36A65C8EE2FBDAF65085D1FD")
						return true;

					return false;

				};
			}

			// --> must be here, otherwiese tabbar doesnt work
			FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
			FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
			// base.OnCreate reads the tab and toolbar layout resources, so they must be assigned
			// before this call.
			base.OnCreate(bundle);

			// These static hooks let helper classes start intents and request permissions through
			// this activity; each new instance replaces them.
			Instance = this;
			//Set intent-Starter for new Camera-Intent
			MediaPickerActivity.Instance = this;
			//For ContainerActivity
			ContainerActivity.Instance = this;
			ContainerActivity.ActivityType = typeof(MainActivity);
			//For RequestPermissionHelper
			RequestPermissionsHelper.Activity = this;

			// Forms is initialized before the maps, popup, image and barcode initializers and
			// before LoadApplication.
			Forms.Init(this, bundle);
			Xamarin.FormsMaps.Init(this, bundle);
			Popup.Init(this, bundle);

			CachedImageRenderer.Init(true);
			FFImage_CachedImageRenderer.OverrideDefaultFastRenderer();

			//Barcode
			ZXing.Net.Mobile.Forms.Android.Platform.Init();

			//new Hintergrundverbesserung
			if (!ImageSourceImpl.IsInit)
			{
				// The IsInit guard keeps PdfSharp and image-source setup from running again when
				// the activity is recreated.
				PdfSharp.Xamarin.Forms.Droid.Platform.Init();
				ImageSourceImpl.Init();
			}

			// Config loading and App Center startup happen before LoadApplication and before the
			// push extras are read.
			InitAppCenter();
			LoadApplication(new App());

			InitAppUI();

			//start Push
			FirebaseMessaging.Instance.AutoInitEnabled = true;
			new PushHelper().CreateNotificationChannel();
			// A launch from a notification carries its payload in the starting intent's extras.
			GetPushFromExtras(this.Intent.Extras);
		}

		protected override void OnResume()
		{
			base.OnResume();

			System.Console.WriteLine("OnResume########################");
		}

		/// <summary>
		/// Loads the config first because the flags are read through App.Logic. The
		/// test-environment flag takes precedence; otherwise App Center starts only for container
		/// builds, with a secret chosen by AppType. A non-container build, or an AppType outside
		/// the five cases, starts no App Center at all.
		/// </summary>
		private static void InitAppCenter()
		{
			ConfigLoader configLoader = new ConfigLoader();
			App.I.Config = configLoader.LoadAppConfig();
			//vor App.Logic.Init
			bool isContainer = App.Logic.GetBoolValue("IsContainer");
			if (App.Logic.GetBoolValue("AppUseTestEnvironment"))
			{
				//Generic Test-Secret
				AppCenter.Start("<APPCENTER_TEST_SECRET>",
					typeof(Analytics), typeof(Crashes));
			}
			else
			{

				if (isContainer)
				{
					switch (App.I.Config.AppType)
					{
						case AppType.Portal_AND:
							AppCenter.Start("<APPCENTER_SECRET_PORTAL_AND>",
								typeof(Analytics), typeof(Crashes));
							break;
						case AppType.Portal_HTI:
							AppCenter.Start("<APPCENTER_SECRET_PORTAL_HTI>",
								typeof(Analytics), typeof(Crashes));
							break;
						case AppType.Portal_WAZ:
							AppCenter.Start("<APPCENTER_SECRET_PORTAL_WAZ>",
								typeof(Analytics), typeof(Crashes));
							break;
						case AppType.Portal_KOS:
							AppCenter.Start("<APPCENTER_SECRET_PORTAL_KOS>",
								typeof(Analytics), typeof(Crashes));
							break;
						case AppType.Portal:
							AppCenter.Start("<APPCENTER_SECRET_PORTAL>", typeof(Analytics), typeof(Crashes));
							break;
					}
				}
			}
		}

		/// <summary>
		/// Start the activity.
		/// 
		/// @see android.app.Activity#onStart()
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();

			//Force FCM Token-Upgrade
			UpgradeFCMToken();
			UpdateStatusBarColor();
		}

		/// <summary>
		/// Fetches only while the ISFIREBASEPUSHTOKEN flag is false. On failure it logs, then calls
		/// itself after 30 seconds with one retry fewer, so the default of 3 allows four attempts
		/// in total (3, 2, 1, 0).
		/// </summary>
		public void UpgradeFCMToken(int retries = 3)
		{
			if (!App.LocalData.GetBoolWithoutPrefix(LocalData.ISFIREBASEPUSHTOKEN))
			{
				FirebaseMessaging.Instance.GetToken().GetAwaitableTask().ContinueWith(x =>
				{
					if (x.Exception != null)
					{
						System.Console.WriteLine(x.Exception.InnerException);
						//try again
						if (retries > 0)
							System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(30)).ContinueWith(_ => UpgradeFCMToken(retries - 1));
					}
					else
					{
						// A successful non-null token is handed to PushHelper.OnNewToken; a null
						// result is ignored.
						string token = x?.Result?.ToString();
						if (token != null)
						{
							PushHelper pushHelper = new PushHelper();
							pushHelper.OnNewToken(token);
						}
					}
				});
			}
		}

		public void UpdateStatusBarColor()
		{

			UpdateStatusBarColor(App.Settings.NavigationBarColor);
		}

		/// <summary>
		/// The status bar color API needs Lollipop or later. The color is passed through
		/// DarkenColor with 30 as the amount before conversion.
		/// </summary>
		public void UpdateStatusBarColor(Xamarin.Forms.Color color)
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
				return;

			//Jetzt dynamisch vom Main-NavigationBarColor
			Window.SetStatusBarColor(Velrivel.Views.Helper.ColorHelper.DarkenColor(
				  color, 30).ToAndroid());
		}

		private void InitAppUI()
		{
			//Toolbar kann nur in der aktivity gesetzt werden,
			//wenn wir ein Mainpage haben die eine NavigationPage ist, dann ist der im main gesetzte Toolbar nicht aktiv
			global::Android.Widget.Toolbar toolbar = FindViewById<global::Android.Widget.Toolbar>(Resource.Id.toolbar);
		}

		/// <summary>
		/// Every result goes to both the app's permission helper and ZXing's handler, regardless of
		/// request code.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			RequestPermissionsHelper.RequestPermissionsResult(requestCode, permissions, grantResults);
			//(8.1.19) This override is important for ZXing
			PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		//changed activity: This can be added in app code, but dont forget to add it to the base
		protected override void OnNewIntent(Intent intent)
		{
			// Replacing Intent makes later reads of this.Intent see the newest intent instead of
			// the launching one.
			this.Intent = intent;
			GetPushFromExtras(intent.Extras);
			base.OnNewIntent(intent);
		}

		//Check at OnNewIntent and OnCreate
		public void GetPushFromExtras(Bundle extras)
		{

			//Bundle values (currently strings)
			if (extras != null)
			{
				// Each known key with a non-null string value is saved without prefix; absent keys
				// leave previously stored values untouched. Any non-null bundle ends in
				// DoDeeplinkLogic, even one with none of these keys.
				UserDataImplementation userData = new UserDataImplementation();
				string sectionIdSet = null;
				if (extras.ContainsKey("SectionId"))
				{
					string sectionId = extras.GetString("SectionId");
					if (sectionId != null)
					{
						sectionIdSet = sectionId;
						userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_ICON_SECTIONID, sectionId);
						userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_SECTIONID, sectionId);
					}
				}

				//Deeplink
				//NotificationId
				if (extras.ContainsKey("ContentId"))
				{
					string contentId = extras.GetString("ContentId");
					if (contentId != null)
					{
						userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_CONTENTID, contentId);
					}
				}

				if (extras.ContainsKey("ChatId"))
				{
					string chatId = extras.GetString("ChatId");
					if (chatId != null)
					{
						userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_CHATID, chatId);
					}
				}

				if (extras.ContainsKey("GroupId"))
				{
					string groupId = extras.GetString("GroupId");
					if (groupId != null)
					{
						userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_GROUPID, groupId);
					}
				}

				//PI = Push-Integration
				if (extras.ContainsKey("PI"))
				{
					string pi = extras.GetString("PI");
					if (pi != null)
					{
						//Wenn noch kein Deeplink-SectionId-Icon gesetzt wurde, dann Deeplink-Icon setzen
						//Sonst überschreibt die Notification-Tabbar-Icon durch die normale Tabbar im Container!!!
						string tabbarIconSectionId = sectionIdSet != null ? sectionIdSet : App.Logic.GetSection(ContentType.Portal)?.Id;
						if (!string.IsNullOrWhiteSpace(tabbarIconSectionId))
						{
							//verwenden wir für beide Keys
							userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_ICON_SECTIONID, tabbarIconSectionId);
							userData.PutStringWithoutPrefix(LocalData.NOTIFICATION_SECTIONID, tabbarIconSectionId);
						}
					}
				}

				(Xamarin.Forms.Application.Current as App)?.DoDeeplinkLogic();
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
		{
			base.OnActivityResult(requestCode, resultCode, intent);

			//for PickImage
			if (requestCode == PickImageId)
			{
				// A cancelled pick, or a result without an intent, completes the task with null.
				if ((resultCode == Result.Ok) && (intent != null))
				{
					global::Android.Net.Uri uri = intent.Data;
					// The opened stream goes to whoever awaits the task, and closing it is left to
					// that code.
					global::System.IO.Stream stream = ContentResolver.OpenInputStream(uri);
					PickImageTaskCompletionSource?.SetResult(stream);
				}
				else
				{
					PickImageTaskCompletionSource?.SetResult(null);
				}
			}
			//Deactivate Keyguard
			else if (requestCode == 167 && IDeviceImpl.KeyguardUnlockTask != null)
			{
				// TrySetResult does not throw if the task is already completed, and it yields true
				// only for Result.Ok.
				IDeviceImpl.KeyguardUnlockTask.TrySetResult(resultCode == Result.Ok);
			}

			// Every result, including picker and keyguard ones, is also passed to the
			// authentication continuation helper.
			AuthenticationContinuationHelper.SetAuthenticationContinuationEventArgs(requestCode, resultCode, intent);
		}
	}
}
