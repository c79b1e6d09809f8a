/// <summary>
/// Video ad reward. Used for ads reward configuration
/// </summary>
public class mVideoAdsReward
{
    /// <summary>
    /// Gets or sets the reward quantity.
    /// </summary>
    /// <value>The reward quantity.</value>
    public float RewardQuantity { get; set; }

    /// <summary>
    /// Gets or sets the probability.
    /// </summary>
    /// <value>The probability.</value>
    public float Probability { get; set; }
}
