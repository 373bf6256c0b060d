// Stand-in for Res\driver_ftdi\FTDIUnins223.exe, the USB-serial driver uninstaller that adapter
// detection (008 HardwareCore.cs) starts with "/s" when it finds no adapter. No such driver is installed here:
// it removes nothing and ends with exit code 0.
namespace FTDIUninstaller
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            return 0;
        }
    }
}
