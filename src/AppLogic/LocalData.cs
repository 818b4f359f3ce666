/*
 * Declares the preference keys that the app shares, and an abstract string store that platform
 * code implements. Booleans are stored as strings and read back through bool.TryParse.
 */
namespace Velrivel.AppLogic.Base
{
	public abstract class LocalData
	{
		public const string PUSHTOKEN = "PushToken";
		public const string ISFIREBASEPUSHTOKEN = "IsFirebasePushToken";
		public const string NOTIFICATION_ICON_SECTIONID = "NotificationIconSectionId";
		public const string NOTIFICATION_SECTIONID = "NotificationSectionId";
		public const string NOTIFICATION_CONTENTID = "NotificationContentId";
		public const string NOTIFICATION_CHATID = "NotificationChatId";
		public const string NOTIFICATION_GROUPID = "NotificationGroupId";

		public abstract string GetStringWithoutPrefix(string key);

		public abstract void PutStringWithoutPrefix(string key, string value);

		public bool GetBoolWithoutPrefix(string key)
		{
			// A missing or unparsable value reads as false. For example, "True" gives true and
			// null gives false.
			return bool.TryParse(GetStringWithoutPrefix(key), out bool value) && value;
		}
	}
}
