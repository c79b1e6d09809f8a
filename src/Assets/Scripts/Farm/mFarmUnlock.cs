/// <summary>
/// Holds one farm's unlock data: its cost and the time and cost of its unlock barrier. cFarm reads
/// a list of these where entry i belongs to farm i+1, returning -1 past its end.
/// </summary>
public class mFarmUnlock
{
    int _level;
    double _cost;
    int _unlockBarrierTime;
    double _unlockBarrierCost;

    public mFarmUnlock() { }

    public mFarmUnlock(int level, double cost, int unlockBarrierTime, double unlockBarrierCost)
    {
		_level = level;
        _cost = cost;
        _unlockBarrierTime = unlockBarrierTime;
        _unlockBarrierCost = unlockBarrierCost;
    }

	public int Level { get { return _level; } set { _level = value; } }
    public double Cost { get { return _cost; } set { _cost = value; } }
    public int UnlockBarrierTime { get { return _unlockBarrierTime; } set { _unlockBarrierTime = value; } }
    public double UnlockBarrierCost { get { return _unlockBarrierCost; } set { _unlockBarrierCost = value; } }	
}
