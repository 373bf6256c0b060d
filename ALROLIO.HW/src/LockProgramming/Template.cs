/*
 * Keeps two parallel groups of values under one number: Fs01 and Fs02 each hold three byte arrays
 * and two bool flags, all as plain get/set properties. Nothing links a group's Exist flag to its
 * arrays. A group can therefore report true with null arrays, or false with data present, and
 * readers must check both if they need them to agree.
 */
using System;

namespace ALROLIO.HW.LockProgramming
{
    public class Template
    {
        /// <summary>
        /// Any ushort from 0 to 65535 is accepted, and the number is not checked for uniqueness
        /// here.
        /// </summary>
        private ushort templateNumber;
        public ushort TemplateNumber
        {
            get { return templateNumber; }
            set { templateNumber = value; }
        }

        private Byte[] fs01Template;
        public Byte[] Fs01Template
        {
            get { return fs01Template; }
            set { fs01Template = value; }
        }

        private Byte[] fs01Payload;
        public Byte[] Fs01Payload
        {
            get { return fs01Payload; }
            set { fs01Payload = value; }
        }

        private Byte[] fs01SlotNr;
        public Byte[] Fs01SlotNr
        {
            get { return fs01SlotNr; }
            set { fs01SlotNr = value; }
        }

        private bool fs01Prem;
        public bool Fs01Prem
        {
            get { return fs01Prem; }
            set { fs01Prem = value; }
        }

        private bool fs01Exist;
        public bool Fs01Exist
        {
            get { return fs01Exist; }
            set { fs01Exist = value; }
        }



        /// <summary>
        /// The Fs02 members repeat the Fs01 layout in separate fields, so each group can be set
        /// independently.
        /// </summary>
        private Byte[] fs02Template;
        public Byte[] Fs02Template
        {
            get { return fs02Template; }
            set { fs02Template = value; }
        }

        private Byte[] fs02Payload;
        public Byte[] Fs02Payload
        {
            get { return fs02Payload; }
            set { fs02Payload = value; }
        }

        private Byte[] fs02SlotNr;
        public Byte[] Fs02SlotNr
        {
            get { return fs02SlotNr; }
            set { fs02SlotNr = value; }
        }

        private bool fs02Prem;
        public bool Fs02Prem
        {
            get { return fs02Prem; }
            set { fs02Prem = value; }
        }

        private bool fs02Exist;
        public bool Fs02Exist
        {
            get { return fs02Exist; }
            set { fs02Exist = value; }
        }
    }
}
