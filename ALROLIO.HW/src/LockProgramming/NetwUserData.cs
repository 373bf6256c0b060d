/*
 * Groups the values for one entry into a single object of plain properties: char arrays, byte
 * arrays, bools and single bytes, each backed by its own private field with no checks. Related
 * members such as BenEkey, BenEkeySn and BenEkeyCd are independent fields, so nothing ties a flag
 * to whether its arrays are filled. Any caller that needs that link must keep it itself. Arrays
 * are stored and returned by reference, not copied.
 */
namespace ALROLIO.HW.LockProgramming
{
    public class NetwUserData
    {
        /// <summary>
        /// Char arrays are used rather than strings, so their contents can be changed in place
        /// through the getter, and no length or terminator is enforced here.
        /// </summary>
        private char[] benutzerName;
        public char[] BenutzerName
        {
            get { return benutzerName; }
            set { benutzerName = value; }
        }

        private char[] benutzerNaemFP;
        public char[] BenutzerNaemFP
        {
            get { return benutzerNaemFP; }
            set { benutzerNaemFP = value; }
        }

        private byte[] benutzerCode;
        public byte[] BenutzerCode
        {
            get { return benutzerCode; }
            set { benutzerCode = value; }
        }

        /// <summary>
        /// Bool flags start as false, single bytes as 0 and arrays as null until a setter is
        /// called.
        /// </summary>
        private bool benEkey;
        public bool BenEkey
        {
            get { return benEkey; }
            set { benEkey = value; }
        }

        private byte[] benEkeySn;
        public byte[] BenEkeySn
        {
            get { return benEkeySn; }
            set { benEkeySn = value; }
        }

        private byte[] benEkeyCd;
        public byte[] BenEkeyCd
        {
            get { return benEkeyCd; }
            set { benEkeyCd = value; }
        }

        private bool benRfid;
        public bool BenRfid
        {
            get { return benRfid; }
            set { benRfid = value; }
        }

        /// <summary>
        /// Stored as one byte, so any value from 0 to 255 is accepted; no set of allowed values is
        /// checked here.
        /// </summary>
        private byte benRfidType;
        public byte BenRfidType
        {
            get { return benRfidType; }
            set { benRfidType = value; }
        }

        private byte[] benRfidSn;
        public byte[] BenRfidSn
        {
            get { return benRfidSn; }
            set { benRfidSn = value; }
        }

        private byte[] benRfidCd;
        public byte[] BenRfidCd
        {
            get { return benRfidCd; }
            set { benRfidCd = value; }
        }

        private byte benRecht;
        public byte BenRecht
        {
            get { return benRecht; }
            set { benRecht = value; }
        }

        private byte[] benTimerZuweisung;
        public byte[] BenTimerZuweisung
        {
            get { return benTimerZuweisung; }
            set { benTimerZuweisung = value; }
        }

        /// <summary>
        /// The members ending in 1 and those ending in 2 have the same types and shape but live in
        /// separate fields, so setting one group never touches the other.
        /// </summary>
        private bool benFingerS1;
        public bool BenFingerS1
        {
            get { return benFingerS1; }
            set { benFingerS1 = value; }
        }

        private bool benFsPremium1;
        public bool BenFsPremium1
        {
            get { return benFsPremium1; }
            set { benFsPremium1 = value; }
        }

        private byte[] benPayload1;
        public byte[] BenPayload1
        {
            get { return benPayload1; }
            set { benPayload1 = value; }
        }

        private byte[] benTemplate1;
        public byte[] BenTemplate1
        {
            get { return benTemplate1; }
            set { benTemplate1 = value; }
        }

        private byte[] benSlotNr1;
        public byte[] BenSlotNr1
        {
            get { return benSlotNr1; }
            set { benSlotNr1 = value; }
        }

        private bool benFingerS2;
        public bool BenFingerS2
        {
            get { return benFingerS2; }
            set { benFingerS2 = value; }
        }

        private bool benFsPremium2;
        public bool BenFsPremium2
        {
            get { return benFsPremium2; }
            set { benFsPremium2 = value; }
        }

        private byte[] benPayload2;
        public byte[] BenPayload2
        {
            get { return benPayload2; }
            set { benPayload2 = value; }
        }

        private byte[] benTemplate2;
        public byte[] BenTemplate2
        {
            get { return benTemplate2; }
            set { benTemplate2 = value; }
        }

        private byte[] benSlotNr2;
        public byte[] BenSlotNr2
        {
            get { return benSlotNr2; }
            set { benSlotNr2 = value; }
        }

        /// <summary>
        /// Like BenRecht and BenRfidType, this is a single byte limited only by the byte type's 0
        /// to 255 range.
        /// </summary>
        private byte benutzerType;
        public byte BenutzerType
        {
            get { return benutzerType; }
            set { benutzerType = value; }
        }
    }
}
