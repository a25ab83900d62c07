/*
 * Gender as set by UserUtils.ParseGender, which maps any unrecognised text to Unknown.
 */
namespace ValleRia.Social
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
