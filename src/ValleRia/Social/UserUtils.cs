namespace ValleRia.Social
{
    /// <summary>
    /// Helpers for the user data the social networks send.
    /// </summary>
    public static class UserUtils
    {
        /// <summary>
        /// "male" or "female" in any case; anything else is Unknown.
        /// </summary>
        public static Gender ParseGender(string _gender)
        {
            switch (_gender == null ? string.Empty : _gender.Trim().ToLowerInvariant())
            {
                case "male":
                    return Gender.Male;
                case "female":
                    return Gender.Female;
                default:
                    return Gender.Unknown;
            }
        }
    }
}
