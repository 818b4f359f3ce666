/*
 * Defines the app configuration read from JSON: the app type, the navigation bar colour as a hex
 * string, named boolean flags, and the ordered sections that App turns into tabs.
 */
using System.Collections.Generic;

namespace MobileCMS_DTO
{
	public enum AppType
	{
		Portal_AND,
		Portal_HTI,
		Portal_WAZ,
		Portal_KOS,
		Portal
	}

	public enum ContentType
	{
		Content,
		Portal
	}
}

namespace MobileCMS_DTO.Objects
{
	public class AppConfig
	{
		public AppType AppType { get; set; }
		public string NavigationBarColor { get; set; }
		public Dictionary<string, bool> Values { get; set; }
		public List<Section> Sections { get; set; }
	}

	public class Section
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public ContentType ContentType { get; set; }
	}
}
