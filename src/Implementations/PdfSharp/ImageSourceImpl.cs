/*
 * Init registers an ImageSharp-based image source as MigraDoc's PDF ImageSource implementation,
 * and IsInit records that Init has run.
 */
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace Velrivel.App.Droid.Implementations.PdfSharp
{
	public class ImageSourceImpl : ImageSharpImageSource<Rgba32>
	{
		public static bool IsInit { get; private set; }

		public static void Init()
		{
			ImageSource.ImageSourceImpl = new ImageSourceImpl();
			IsInit = true;
		}
	}
}
