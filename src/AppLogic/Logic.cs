/*
 * Reads from the current AppConfig on each call. A key absent from Values reads as false, and a
 * content type that no section has gives null.
 */
using MobileCMS_DTO;
using MobileCMS_DTO.Objects;
using System.Linq;

namespace Velrivel.AppLogic
{
	public class Logic
	{
		private static AppConfig Config => Velrivel.App.App.I.Config;

		public bool GetBoolValue(string key)
		{
			return Config.Values.TryGetValue(key, out bool value) && value;
		}

		public Section GetSection(ContentType contentType)
		{
			return Config.Sections.FirstOrDefault(section => section.ContentType == contentType);
		}
	}
}
