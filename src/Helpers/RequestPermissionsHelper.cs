/*
 * Pairs Android permission requests with their later results. Each request gets a new code from a
 * rising counter and waits under it until the activity forwards the result. Activity must be set
 * before any request is made.
 */
using Android.App;
using Android.Content.PM;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrivel.Droid.Helpers
{
	public static class RequestPermissionsHelper
	{
		private static readonly Dictionary<int, TaskCompletionSource<bool>> requests = new Dictionary<int, TaskCompletionSource<bool>>();
		private static int lastRequestCode = 300;

		public static Activity Activity { get; set; }

		public static Task<bool> RequestPermissionsAsync(params string[] permissions)
		{
			TaskCompletionSource<bool> request = new TaskCompletionSource<bool>();
			// The pre-increment makes the first request code 301, then 302, and so on.
			requests[++lastRequestCode] = request;
			Activity.RequestPermissions(permissions, lastRequestCode);
			return request.Task;
		}

		public static void RequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
			// An interrupted request comes back with no results, and counts as refused.
			if (requests.Remove(requestCode, out TaskCompletionSource<bool> request))
				request.TrySetResult(grantResults.Length > 0 && grantResults.All(result => result == Permission.Granted));
		}
	}
}
