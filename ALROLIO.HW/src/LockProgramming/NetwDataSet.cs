/*
 * Holds one set of values as plain mutable properties with no logic or validation: six ushort
 * counters and four byte arrays. Every setter stores the value as given, so the counters accept
 * anything from 0 to 65535. The arrays are kept by reference, so a caller that changes an array
 * after setting it also changes what this object later returns.
 */
using System;

namespace ALROLIO.HW.LockProgramming
{
    public class NetwDataSet
    {
        /// <summary>
        /// Nothing here initialises the fields, so unset counters read as 0 and unset arrays as
        /// null.
        /// </summary>
        private ushort gesAnzBenutzer;
        public ushort GesAnzBenutzer
        {
            get { return gesAnzBenutzer; }
            set { gesAnzBenutzer = value; }
        }

        private ushort gesAnzFsBenutzer;
        public ushort GesAnzFsBenutzer
        {
            get { return gesAnzFsBenutzer; }
            set { gesAnzFsBenutzer = value; }
        }

        private ushort gesAnzKeyBenutzer;
        public ushort GesAnzKeyBenutzer
        {
            get { return gesAnzKeyBenutzer; }
            set { gesAnzKeyBenutzer = value; }
        }

        private ushort gesAnzPackBenutzer;
        public ushort GesAnzPackBenutzer
        {
            get { return gesAnzPackBenutzer; }
            set { gesAnzPackBenutzer = value; }
        }

        private ushort gesLaengTemplate;
        public ushort GesLaengTemplate
        {
            get { return gesLaengTemplate; }
            set { gesLaengTemplate = value; }
        }

        private ushort gesAnzPackTemplates;
        public ushort GesAnzPackTemplates
        {
            get { return gesAnzPackTemplates; }
            set { gesAnzPackTemplates = value; }
        }

        /// <summary>
        /// No length is checked or fixed here; readers get whatever array length was set, including
        /// null.
        /// </summary>
        private Byte[] persbezogeTimer;
        public Byte[] PersbezogeTimer
        {
            get { return persbezogeTimer; }
            set { persbezogeTimer = value; }
        }

        private Byte[] permanentTimer;
        public Byte[] PermanentTimer
        {
            get { return permanentTimer; }
            set { permanentTimer = value; }
        }

        private Byte[] einzelFeiertage;
        public Byte[] EinzelFeiertage
        {
            get { return einzelFeiertage; }
            set { einzelFeiertage = value; }
        }

        private Byte[] permanentFeiertage;
        public Byte[] PermanentFeiertage
        {
            get { return permanentFeiertage; }
            set { permanentFeiertage = value; }
        }
    }
}
