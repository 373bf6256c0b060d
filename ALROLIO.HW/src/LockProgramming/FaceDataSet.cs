/*
 * Groups a serial number, MacId and FACE_Key as byte arrays with a VirtualUsername string, all
 * plain get/set properties with no validation.
 */
namespace ALROLIO.HW.LockProgramming
{
    public class FaceDataSet
    {
        byte[] serialNumber;
        public byte[] SerialNumber
        {
            get => serialNumber;
            // Keeps the caller's array reference rather than a copy, so later edits to that array
            // show here; MacId and FACE_Key behave the same.
            set => serialNumber = value;
        }

        byte[] macId;
        public byte[] MacId
        {
            get => macId;
            set => macId = value;
        }

        byte[] faceKey;
        public byte[] FACE_Key
        {
            get => faceKey;
            set => faceKey = value;
        }

        string virtualUsername;
        public string VirtualUsername
        {
            get => virtualUsername;
            set => virtualUsername = value;
        }
    }
}
