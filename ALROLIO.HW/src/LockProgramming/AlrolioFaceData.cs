/*
 * Holds a serial number and a key as byte arrays, plus a username string, each behind an unchecked
 * get/set property.
 */
namespace ALROLIO.HW.LockProgramming
{
    public class AlrolioFaceData
    {
        byte[] _serialNumber;
        public byte[] SerialNumber
        {
            get { return _serialNumber; }
            // Stores the caller's array reference, so later changes to that array show here.
            set { _serialNumber = value; }
        }

        byte[] _faceKey;
        public byte[] FACE_Key
        {
            get { return _faceKey; }
            set { _faceKey = value; }
        }

        string _virtualUsername;
        public string VirtualUsername
        {
            get { return _virtualUsername; }
            set { _virtualUsername = value; }
        }
    }
}
