/*
 * USB connection states; each has its own image in the navigation panel.
 */
namespace ALROLIO
{
    public enum UsbState
    {
        ProgstationNotDetected = 0,
        WrongProgstation = 1,
        Ok = 2,
    }
}
