/// <summary>
/// Holds one barrier's RegionID, ContinentsID, unlock time, ad cooldown time and unlocked flag,
/// each as a read-write property over its own private field, with no validation or logic between
/// them. The parameterless constructor leaves every field at its default: zero times and IsUnlocked
/// false. The five-argument constructor takes isUnlocked before adCooldownTime, so positional
/// callers must keep that order.
/// </summary>
public class mBarrierUnlock
    {
        public mBarrierUnlock()
        {
        }

        public mBarrierUnlock(RegionID regionID, ContinentID continentsID, int unlockTime, bool isUnlocked, int adCooldownTime)
        {
            _regionID = regionID;
            _continentsID = continentsID;
            _unlockTime = unlockTime;
            _isUnlocked = isUnlocked;
            _adCooldownTime = adCooldownTime;
        }

        private RegionID _regionID;

        public RegionID RegionID
        {
            get { return _regionID; }
            set { _regionID = value; }
        }

        private ContinentID _continentsID;

        public ContinentID ContinentsID
        {
            get { return _continentsID; }
            set { _continentsID = value; }
        }
        
        private int _unlockTime;

        public int UnlockTime
        {
            get { return _unlockTime;  }
            set { _unlockTime = value; }
        }

        private int _adCooldownTime;

        public int AdCoolDownTime
        {
            get { return _adCooldownTime; }
            set { _adCooldownTime = value; }
        }
        
        private bool _isUnlocked;

        public bool IsUnlocked
        {
            get { return _isUnlocked; }
            set { _isUnlocked = value; }
        }

    }
