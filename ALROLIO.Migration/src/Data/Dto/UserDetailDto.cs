namespace ALROLIO.Migration.Data.Dto
{
    /// <summary>
    /// Plain data holder for a user's first name, last name and order.
    /// </summary>
    internal class UserDetailDto
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int Order { get; set; }
    }
}
