/*
 * Reads AppConfig.json from the app's assets and deserializes it with Json.NET, closing the stream
 * once it is read.
 */
using Android.App;
using MobileCMS_DTO.Objects;
using Newtonsoft.Json;
using System.IO;

namespace Velrivel.Core.Droid
{
	public class ConfigLoader
	{
		public AppConfig LoadAppConfig()
		{
			using (StreamReader reader = new StreamReader(Application.Context.Assets.Open("AppConfig.json")))
			{
				return JsonConvert.DeserializeObject<AppConfig>(reader.ReadToEnd());
			}
		}
	}
}
