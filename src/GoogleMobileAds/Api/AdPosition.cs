#region


#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Represents the position on the screen where a banner ad will be anchored.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        ///     Indicates that an ad will be positioned at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        ///     Indicates that an ad will be positioned at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        ///     Indicates that an ad will be positioned at the top/left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        ///     Indicates that an ad will be positioned at the top/right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        ///     Indicates that an ad will be positioned at the bottom/left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        ///     Indicates that an ad will be positioned at the bottom/right of the screen.
        /// </summary>
        BottomRight
    }
}
