// The start: does what Android does when the user opens the app, through the host stand-in. Each
// Key=Value argument becomes an extra of the launch Intent, as a tapped notification brings them.
using Android.Content;
using Microsoft.AppCenter;
using Stubs;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using Velrivel.App;
using Velrivel.App.Droid;
using Velrivel.AppLogic.Base;
using Xamarin.Forms;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			AndroidHost host = new AndroidHost();
			Intent intent = new Intent();
			foreach (string argument in args)
			{
				string[] pair = argument.Split('=', 2);
				intent.PutExtra(pair[0], pair[1]);
			}

			MainActivity activity = host.Launch<MainActivity>(intent);

			TabbedPage tabs = (TabbedPage)Xamarin.Forms.Application.Current.MainPage;
			Console.WriteLine("Tabs: " + string.Join(", ", tabs.Children.Select(page => page.Title)));
			Console.WriteLine("Current tab: " + tabs.CurrentPage.Title);
			Console.WriteLine("App Center: " + (AppCenter.AppSecret ?? "not started"));
			Console.WriteLine("Notification channels: " + string.Join(", ", host.NotificationManager.NotificationChannels.Select(channel => channel.Id + " (" + channel.Name + ")")));
			Console.WriteLine("Certificate check: " + (ServicePointManager.ServerCertificateValidationCallback == null ? "system" : "pinned"));
			Console.WriteLine("Status bar colour: #" + activity.Window.StatusBarColor.ToString("X8"));
			// The token is fetched in the background after OnStart.
			SpinWait.SpinUntil(() => App.LocalData.GetBoolWithoutPrefix(LocalData.ISFIREBASEPUSHTOKEN), 5000);
			Console.WriteLine("Push token: " + App.LocalData.GetStringWithoutPrefix(LocalData.PUSHTOKEN));
		}
	}
}
