/*
 * Plain data model for one day of the daily bonus reward list, with get/set properties over
 * private fields.
 */
using UnityEngine;

public class mDailyBonus
{
    private int _day;
    private DailyBonusRewardType _type;
    private int _boost1;
    private int _boost2;
    private int _amount;

    public mDailyBonus()
    {
        _day = 1;
        _type = DailyBonusRewardType.SuperCash;
        _boost1 = -1;
        _boost2 = -1;
        _amount = 0;
    }

    public int Day
    {
        get { return _day; }
        set { _day = value; }
    }

    public DailyBonusRewardType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public int Boost1
    {
        get { return _boost1; }
        set { _boost1 = value; }
    }

    public int Boost2
    {
        get { return _boost2; }
        set { _boost2 = value; }
    }

    public int Amount
    {
        get { return _amount; }
        set { _amount = value; }
    }
}
