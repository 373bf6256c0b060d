/*
 * Declares the enumerations shared across the hardware layer: adapter kinds and variants, unit
 * models, finger positions and scan feedback, and, in the SerialComPort namespace, port status,
 * protocol, crypt and EmpfEinh selectors. Every member has an explicit value, so reordering
 * members keeps their numbers, while changing a value changes what an int cast back to the enum
 * yields.
 */
using ALROLIO.HW.SerialComPort;

namespace ALROLIO.HW.Data
{
    /// <summary>
    /// Hardware picks adapters by this kind with Single, so it expects exactly one listed adapter
    /// of the kind it needs.
    /// </summary>
    public enum AdapterType
    {
        Dongle = 0,
        Enrollment = 1,
        Network = 2
    };

    public enum AdapterVersType
    {
        DongleLight = 3,
        DongleSystem = 4,
        DongleSystemPlus = 5,
        Enrollment = 6
    };

    public enum UnitType
    {
        None = 0,
        Executive = 1,
        Control = 2,
        Keypad = 3,
        FpKeypad = 4,
        Read = 5,
        FaceRecognition = 6,
        Safe = 7,
        secuENTRY = 8,
        secuENTRYpro = 9,
        secuENTRYeasy = 10,
        secuENTRYproeasy = 11,
        secuENTRYeasyV2 = 12,
        secuENTRYproeasyV2 = 13,
        ControlV2 = 14,
        secuENTRYproTWIN = 15,
        secuENTRYproEasyDUO = 16,
        secuENTRY_keypad = 17,
        CardReader = 18,
        CardReaderKeypad = 19,
        VideoUnit = 20,
    }

    public enum FingerType
    {
        Thumb = 0,
        ForeFinger = 1,
        MiddleFinger = 2,
        RingFinger = 3,
        LittleFinger = 4
    }

    public enum FingerscanMessage
    {
        NextFinger = 0,
        GetTemplate = 1,
        TimeoutError = 2,
        TooFast = 3,
        TooDiagonal = 4,
        TooShort = 5,
        NotCenter = 6,
        Nothing = 7
    }
}

namespace ALROLIO.HW.SerialComPort
{
    public enum CmpStatus
    {
        bussy = 0,
        sucessful = 1,
        ComError = 2,
        ready = 3,
        CrCError = 4,
        /// <summary>
        /// GenericError is 0xFF, set apart from the 0 to 4 run of the other members.
        /// </summary>
        GenericError = 0xFF
    }

    public enum PrtklType
    {
        BLE_04 = 1,
        Enrol_03 = 2,
        Funk_13 = 3
    }

    public enum DnglCrypt
    {
        Crypt_OFF = 0x00,
        Crypt_ON = 0xC3
    }

    public enum EmpfEinh
    {
        EmpfAW = 0,
        EmpfEG = 1,
        EmpfEk = 2
    }
}
