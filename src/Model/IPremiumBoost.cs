/// <summary>
/// Premium boost as the economy lists it (implemented by mPremiumBoost)
/// </summary>
public interface IPremiumBoost
{
	/// <summary>
	/// ID of the boost starts from 0
	/// </summary>
	int ID { get; }

	/// <summary>
	/// Type of the boost
	/// </summary>
	BoostType Type { get; }

	/// <summary>
	/// Time of the boost in seconds
	/// </summary>
	float Time { get; }

	/// <summary>
	/// Multiplier of the boost
	/// </summary>
	float Multiplier { get; }

	/// <summary>
	/// Price of the boost in gems
	/// </summary>
	float Cost { get; }
}
