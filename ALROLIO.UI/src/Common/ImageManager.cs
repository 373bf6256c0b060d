using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// The program's images, resources of this assembly under Images/ (e.g.
	/// "MainMenu/Users.png", "UsbStates/prog_ok.png").
	/// </summary>
	public static class ImageManager
	{
		private const string ImagesRoot = "pack://application:,,,/ALROLIO.UI;component/Images/";

		public static ImageSource GetImage(string relativePath)
		{
			return new BitmapImage(new Uri(ImagesRoot + relativePath, UriKind.Absolute));
		}
	}
}
