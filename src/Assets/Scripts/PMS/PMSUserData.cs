/*
 * Process-wide holder of the player, device, game and ad fields that PMS requests carry, reached
 * through sharedData. The private constructor fills the device fields from Unity once. After that,
 * the set and increment methods and direct writes to the public fields update it.
 */
using UnityEngine;

namespace ProductManagementSDK {
    // The user's data that every PMS request carries (copied into PMSRequestBody by PMSRequestData).
    // Kept in memory for the running session.
    public class PMSUserData {
        private static PMSUserData instance;

        //Session Data
        public string events = "";
        public string userid = "";
        public float sessionlength;
        public int sessioncount;
        public string devicelanguag = "";

        //DeviceData
        public string os = "";
        public bool tutorialmode;

        //GameData
        public string gameversion = "";
        public string cohertdata = "";
        public int totalplaytime;
        public string store = "";
        public string advertisingid = "";
        public int createdtime;
        public string devicetype = "";
        public string signedin = "";
        public bool apprated;
        public string vendorid = "";
        public string country = "";
        public string lastevent1 = "";
        public string lastevent2 = "";
        public string lastevent3 = "";
        public string absegment = "";

        //Ads
        public int adscount;
        public int adsclickedcount;
        public int adsrewardedcount;
        public int adsfailedcount;
        public int adsclosedcount;

        public static PMSUserData sharedData() {
            // Created on the first call; later calls return that same object.
            if (instance == null) {
                instance = new PMSUserData();
            }
            return instance;
        }

        private PMSUserData() {
            os = Application.platform.ToString();
            devicelanguag = Application.systemLanguage.ToString();
            gameversion = Application.version;
            devicetype = SystemInfo.deviceModel;
            // Read from Unity when the object is first made and not refreshed afterwards.
            vendorid = SystemInfo.deviceUniqueIdentifier;
        }

        public void incrementSessionCount() {
            // Adds one per call, starting from zero.
            sessioncount++;
        }

        /// <summary>
        /// Whole seconds are stored in a float field, e.g. 90 becomes 90f.
        /// </summary>
        public void setSessionLength(int seconds) {
            sessionlength = seconds;
        }

        public void setUserId(string id) {
            userid = id;
        }

        public void setTutorialMode(bool flag) {
            tutorialmode = flag;
        }

        public void setAppRated(bool flag) {
            apprated = flag;
        }
    }
}
