using UnityEngine;

/// <summary>
/// The IAP engagement types for IAP dedicated reward video ads
/// </summary>
public enum IAPEngagementType : int
{
    /// <summary>
    /// None of these engagement types.
    /// </summary>
    NONE,

    /// <summary>
    /// The sdk will present a full 30 seconds video ad after the first video ad has been fully watched and/or skipped 
    /// after 7 seconds.
    /// </summary>
    OVERLAY,

    /// <summary>
    /// The sdk will immediate present a full 30 seconds video ad after the first video ad has been fully watched (not skipped).
    /// </summary>
    END_CARD,

    /// <summary>
    /// The sdk will use overlay if the user does not have access to an existing subscription or end card if the user has access to an existing subscription.
    /// </summary>
    AUTOMATIC
}
