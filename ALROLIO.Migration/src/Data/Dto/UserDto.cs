namespace ALROLIO.Migration.Data.Dto
{
    /// <summary>
    /// Plain data holder for one migrated user, with optional detail and timer objects nested
    /// beside the user's own fields. The nullable members can be left unset.
    /// </summary>
    internal class UserDto
    {
        public UserDetailDto UserDetail { get; set; }
        public TimerDto Timer { get; set; }

        public int OldId { get; set; }
        public string NickName { get; set; }
        public string OpeningCode { get; set; }
        public int? Right { get; set; }
        /// <summary>
        /// The members ending in 1 and 2 form two parallel sets of slot, premium flag, finger type,
        /// hand and bio code.
        /// </summary>
        public int? SlotNr1 { get; set; }
        public int? SlotNr2 { get; set; }
        public bool? IsFsPremium1 { get; set; }
        public bool? IsFsPremium2 { get; set; }
        public int? FingerType1 { get; set; }
        public int? FingerType2 { get; set; }
        public bool? RightHand1 { get; set; }
        public bool? RightHand2 { get; set; }
        public byte[] BioCode1 { get; set; }
        public byte[] BioCode2 { get; set; }
        public int TransponderType { get; set; }
        public int? TimerId { get; set; }
        public long Order { get; set; }
    }
}
