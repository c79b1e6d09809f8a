/// <summary>
/// Plain data holder for one market entry: ID, price, amount, bundle name, title and in-app product
/// type, each exposed through a get/set property with no checks. vMarket reads Amount and
/// BundleName to fill the super cash buttons.
/// </summary>
public class mMarketItem {

    private int _id;
    /// <summary>
    /// The buttons show the store's localised price rather than this value.
    /// </summary>
    private float _price;
    private int _amount;
    private string _bundleName;
    private string _title;
    private IAPProductType _productType;

    public int Id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
        }
    }

    public float Price
    {
        get
        {
            return _price;
        }

        set
        {
            _price = value;
        }
    }

    public int Amount
    {
        get
        {
            return _amount;
        }

        set
        {
            _amount = value;
        }
    }

    public string BundleName
    {
        get
        {
            return _bundleName;
        }

        set
        {
            _bundleName = value;
        }
    }

    public string Title
    {
        get
        {
            return _title;
        }

        set
        {
            _title = value;
        }
    }

    public IAPProductType ProductType
    {
        get
        {
            return _productType;
        }

        set
        {
            _productType = value;
        }
    }
}
