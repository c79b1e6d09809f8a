using UnityEngine;

/// <summary>
/// Class containing data model for video ads configuration
/// </summary>
public class mVideoAdsConfigs

{
    /// <summary>
    /// Gets or sets the minimun interval.
    /// </summary>
    /// <value>The minimun interval.</value>
    public float minimunInterval{ get; set; }
    /// <summary>
    /// Gets or sets the maximum interval.
    /// </summary>
    /// <value>The maximum interval.</value>
    public float maximumInterval{ get; set; }
    /// <summary>
    /// Gets or sets the common reward percentage.
    /// </summary>
    /// <value>The common reward percentage.</value>
    public float commonRewardPercentage{ get; set; }
    /// <summary>
    /// Gets or sets the epic reward percentage.
    /// </summary>
    /// <value>The epic reward percentage.</value>
    public float epicRewardPercentage { get; set; }
    /// <summary>
    /// Gets or sets the max per session.
    /// </summary>
    /// <value>The max per session.</value>
    public int maxPerSession { get; set; }
    /// <summary>
    /// Gets or sets the max per farms.
    /// </summary>
    /// <value>The max per farms.</value>
    public int maxPerFarm { get; set; }

}
