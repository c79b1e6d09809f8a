/// <summary>
/// Holds the economy values for one mini van level. cMiniVan reads TransportersCount,
/// LoadPerTransporter, WalkingSpeed and DistanceConstant for capacity. It also uses Level to scale
/// costs and NextBoostLevel to walk the boost chain. Every property is a get/set pair with no
/// checks.
/// </summary>
public class mMiniVan
{
    private int _level;
    private int _transportersCount;
    private double _loadPerTransporter;
    private double _loadingSpeed;
    /// <summary>
    /// WalkingSpeed and DistanceConstant are int, so cMiniVan divides them with integer division; a
    /// WalkingSpeed of 0 makes that division throw.
    /// </summary>
    private int _walkingSpeed;
    private int _distanceConstant;
    /// <summary>
    /// cMiniVan follows this value as an index (value - 1) into its level table, so it must name a
    /// level present there.
    /// </summary>
    private int _nextBoostLevel;
    private int _lastBoostLevel;

    /// <summary>
    /// Leaves every field at its default of zero.
    /// </summary>
    public mMiniVan()
    {

    }

    /// <summary>
    /// Copies all eight fields, so changing the copy leaves the source entry untouched.
    /// </summary>
    public mMiniVan(mMiniVan miniVan)
    {
        this._level = miniVan.Level;
        this._transportersCount = miniVan.TransportersCount;

        this._loadPerTransporter = miniVan.LoadPerTransporter;
        this._loadingSpeed = miniVan.LoadingSpeed;
        this._walkingSpeed = miniVan.WalkingSpeed;
        this._distanceConstant = miniVan.DistanceConstant;

        this._nextBoostLevel = miniVan.NextBoostLevel;
        this._lastBoostLevel = miniVan.LastBoostLevel;
    }

    /// <summary>
    /// Arguments map one to one onto the fields, in declaration order.
    /// </summary>
    public mMiniVan(int level, int transportersCount, double loadPerTransporter, double loadingSpeed, int walkingSpeed, int distanceConstant, int nextBoostLevel, int lastBoostLevel)
    {
        this._level = level;
        this._transportersCount = transportersCount;

        this._loadPerTransporter = loadPerTransporter;
        this._loadingSpeed = loadingSpeed;
        this._walkingSpeed = walkingSpeed;
        this._distanceConstant = distanceConstant;

        this._nextBoostLevel = nextBoostLevel;
        this._lastBoostLevel = lastBoostLevel;
    }

    public int Level
    {
        get
        {
            return this._level;
        }

        set
        {
            this._level = value;
        }
    }

    public int TransportersCount
    {
        get
        {
            return this._transportersCount;
        }

        set
        {
            this._transportersCount = value;
        }
    }

    public double LoadPerTransporter
    {
        get
        {
            return this._loadPerTransporter;
        }

        set
        {
            this._loadPerTransporter = value;
        }
    }
        
    public double LoadingSpeed
    {
        get
        {
            return this._loadingSpeed;
        }

        set
        {
            this._loadingSpeed = value;
        }
    }

    public int WalkingSpeed
    {
        get
        {
            return this._walkingSpeed;
        }

        set
        {
            this._walkingSpeed = value;
        }
    }

    public int DistanceConstant
    {
        get
        {
            return this._distanceConstant;
        }

        set
        {
            this._distanceConstant = value;
        }
    }
       
    public int NextBoostLevel
    {
        get
        {
            return this._nextBoostLevel;
        }

        set
        {
            this._nextBoostLevel = value;
        }
    }
        
    public int LastBoostLevel
    {
        get
        {
            return this._lastBoostLevel;
        }

        set
        {
            this._lastBoostLevel = value;
        }
    }
}
