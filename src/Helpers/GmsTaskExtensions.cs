/*
 * Turns a Google Play services Task into an awaitable .NET Task. It attaches a listener that
 * completes a TaskCompletionSource with the task's result on success, or with its exception
 * otherwise.
 */
using Android.Gms.Tasks;
using System.Threading.Tasks;

namespace Velrivel.Droid.Helpers
{
	public static class GmsTaskExtensions
	{
		public static Task<Java.Lang.Object> GetAwaitableTask(this Android.Gms.Tasks.Task task)
		{
			TaskCompletionSource<Java.Lang.Object> completion = new TaskCompletionSource<Java.Lang.Object>();
			task.AddOnCompleteListener(new CompleteListener(completion));
			return completion.Task;
		}

		private class CompleteListener : Java.Lang.Object, IOnCompleteListener
		{
			private readonly TaskCompletionSource<Java.Lang.Object> completion;

			public CompleteListener(TaskCompletionSource<Java.Lang.Object> completion)
			{
				this.completion = completion;
			}

			public void OnComplete(Android.Gms.Tasks.Task task)
			{
				// IsSuccessful chooses between result and exception, and a caller that awaits the
				// returned Task sees that exception rethrown.
				if (task.IsSuccessful)
					completion.SetResult(task.Result);
				else
					completion.SetException(task.Exception);
			}
		}
	}
}
