/*
 * Two static holders that each keep an Activity instance; ContainerActivity also keeps an activity
 * Type.
 */
using Android.App;
using System;

namespace Velrivel.Droid.Implementations.CustomActivities
{
	public static class MediaPickerActivity
	{
		public static Activity Instance { get; set; }
	}

	public static class ContainerActivity
	{
		public static Activity Instance { get; set; }
		public static Type ActivityType { get; set; }
	}
}
