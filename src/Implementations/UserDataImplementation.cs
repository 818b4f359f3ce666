/*
 * Backs LocalData with the private "UserData" shared preferences, registered with Xamarin.Forms'
 * DependencyService so that App.LocalData resolves to it. Missing keys read as null, and each
 * write goes through Apply.
 */
using Android.App;
using Android.Content;
using Velrivel.App.Droid.Implementations;
using Velrivel.AppLogic.Base;

[assembly: Xamarin.Forms.Dependency(typeof(UserDataImplementation))]

namespace Velrivel.App.Droid.Implementations
{
	public class UserDataImplementation : LocalData
	{
		private static ISharedPreferences Preferences => Application.Context.GetSharedPreferences("UserData", FileCreationMode.Private);

		public override string GetStringWithoutPrefix(string key)
		{
			return Preferences.GetString(key, null);
		}

		public override void PutStringWithoutPrefix(string key, string value)
		{
			Preferences.Edit().PutString(key, value).Apply();
		}
	}
}
