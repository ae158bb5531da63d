#region


#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     An enumeration used by the <c>AdRequest</c> class that holds all "gender" constants.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        ///     Indicates an ad request with unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        ///     Indicates that a user's gender is male.
        /// </summary>
        Male,

        /// <summary>
        ///     Indicates that a user's gender is female.
        /// </summary>
        Female
    }
}
