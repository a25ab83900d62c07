namespace ValleRia.Social
{
    /// <summary>
    /// The player as a social network or game service knows them (filled by the user parsers).
    /// </summary>
    public class LocalUser
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string NameFormat { get; set; }
        public string Email { get; set; }
        public Gender Gender { get; set; }

        public override string ToString()
        {
            return string.Format("[LocalUser: FullName={0}, Email={1}, Gender={2}]", FullName, Email, Gender);
        }
    }
}
