/*
 * Flat analytics payload passed to JsonUtility.ToJson, which writes its public fields, so each
 * field name here becomes a JSON key and renaming one changes what the server receives. Most
 * fields are filled from the shared user data when a PMSRequestData is built.
 */
using UnityEngine;

namespace ProductManagementSDK
{
    public class PMSRequestBody
    {
        /// <summary>
        /// Set by getEventType: 1 for login and logout, 2 for the three IAP events, 500 for all
        /// others.
        /// </summary>
        public int eventtype;
        /// <summary>
        /// Sequence number from the controller's counter, which starts at 1.
        /// </summary>
        public int eventnumber;

        //IAP Data
        public string productid;

        //Session Data
        public string events;
        public string userid;

        public float sessionlength;
        public int sessioncount;
        public string customevent;
        public string customeventdata;
        public string devicelanguag;

        //DeviceData
        public string os;
        public bool tutorialmode;

        //GameData
        public string gameversion;
        public string cohertdata;

        public float amountpaid;
        public int totalplaytime;
        public string store;
        public string advertisingid;
        public string appid;
        /// <summary>
        /// Purchase events put their currency1 argument here.
        /// </summary>
        public float inappvalue;
        public string purchasereward;
        public string ipaddress;

        public int createdtime;
        public string devicetype;
        public string token;
        public int adscount;
        public string signedin;
        public bool apprated;
        public string vendorid;
        public string customdata;
        public string country;
        public string lastevent1;
        public string lastevent2;
        public string lastevent3;
        public string absegment;

        //Ads
        public int adsclickedcount;
        public int adsrewardedcount;
        public int adsfailedcount;
        public int adsclosedcount;
    }
}
