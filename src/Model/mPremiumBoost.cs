/// <summary>
/// Premium boost economy data model
/// </summary>
public class mPremiumBoost : IPremiumBoost
{
	public mPremiumBoost()
	{
		ID = -1;
		Type = BoostType.EarningMultiplier;
		Time = 0f;
		Multiplier = 1f;
		Cost = 0f;
		Count = 1;
	}
	public mPremiumBoost(int BoostID, BoostType type, float time, float multiplier, float cost, int count)
	{
		ID = BoostID;
		Time = time;
		Type = type;
		Multiplier = multiplier;
		Cost = cost;
		Count = count;
	}

	public mPremiumBoost(mPremiumBoost boost)
	{
		ID = boost.ID;
		Time = boost.Time;
		Multiplier = boost.Multiplier;
		Cost = boost.Cost;
		Type = boost.Type;
		Count = boost.Count;
	}

	public mPremiumBoost(int id, IPremiumBoost boost)
	{
		ID = id;
		Time = boost.Time;
		Multiplier = boost.Multiplier;
		Cost = boost.Cost;
		Type = boost.Type;
		Count = 1;
	}

	/// <summary>
	/// ID of the boost starts from 0
	/// </summary>
	public int ID { get; set; }

	/// <summary>
	/// Type of the boost
	/// </summary>
	public BoostType Type { get; set; }

	/// <summary>
	/// Time of the boost
	/// </summary>
	public float Time { get; set; }

	/// <summary>
	/// Multiplier of the boost
	/// </summary>
	public float Multiplier { get; set; }

	/// <summary>
	/// Price of the boost
	/// </summary>
	public float Cost { get; set; }

	/// <summary>
	/// Inventory count of this boost
	/// </summary>
	public int Count { get; set; }
}
