/*
 * Builds the main page as a TabbedPage with one tab per configured section, in config order, so
 * I.Config must be set before an App is constructed. DoDeeplinkLogic switches to the tab whose
 * section id matches the stored notification section id.
 */
using MobileCMS_DTO.Objects;
using Velrivel.AppLogic;
using Velrivel.AppLogic.Base;
using Xamarin.Forms;

namespace Velrivel.App
{
	public class App : Application
	{
		public static AppInstance I { get; } = new AppInstance();
		public static Logic Logic { get; } = new Logic();
		public static LocalData LocalData => DependencyService.Get<LocalData>();
		public static AppSettings Settings { get; } = new AppSettings();

		public App()
		{
			TabbedPage tabs = new TabbedPage();
			foreach (Section section in I.Config.Sections)
			{
				tabs.Children.Add(new ContentPage { Title = section.Title });
			}
			MainPage = tabs;
		}

		public void DoDeeplinkLogic()
		{
			string sectionId = LocalData.GetStringWithoutPrefix(LocalData.NOTIFICATION_SECTIONID);
			int index = I.Config.Sections.FindIndex(section => section.Id == sectionId);
			// An id that matches no section gives -1, so the current tab stays as it is.
			if (index >= 0)
			{
				TabbedPage tabs = (TabbedPage)MainPage;
				tabs.CurrentPage = tabs.Children[index];
			}
		}
	}

	public class AppInstance
	{
		public AppConfig Config { get; set; }
	}

	public class AppSettings
	{
		public Color NavigationBarColor => Color.FromHex(App.I.Config.NavigationBarColor);
	}
}
