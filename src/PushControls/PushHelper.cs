/*
 * Creates the app's notification channel on Android 8 and later. It also stores each new push
 * token, together with a true flag that marks a token as received.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Velrivel.AppLogic.Base;

namespace Velrivel.App.Droid.PushControls
{
	public class PushHelper
	{
		public const string ChannelId = "Velrivel";

		public void CreateNotificationChannel()
		{
			// Notification channels exist only from API 26 (Oreo) on.
			if (Build.VERSION.SdkInt < BuildVersionCodes.O)
				return;

			NotificationChannel channel = new NotificationChannel(ChannelId, "Notifications", NotificationImportance.Default);
			NotificationManager manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
			manager.CreateNotificationChannel(channel);
		}

		public void OnNewToken(string token)
		{
			// The token is written before the flag, so a reader that waits for the flag to become
			// true finds the token already stored.
			App.LocalData.PutStringWithoutPrefix(LocalData.PUSHTOKEN, token);
			App.LocalData.PutStringWithoutPrefix(LocalData.ISFIREBASEPUSHTOKEN, bool.TrueString);
		}
	}
}
