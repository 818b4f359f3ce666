/*
 * Holds the static completion source that a device-unlock activity result completes.
 */
using System.Threading.Tasks;

namespace Velrivel.Droid
{
	public class IDeviceImpl
	{
		public static TaskCompletionSource<bool> KeyguardUnlockTask { get; set; }
	}
}
