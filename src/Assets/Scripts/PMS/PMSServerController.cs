/*
 * Queues analytics events and posts them through an internal web controller, at most three at a
 * time. SendEvent and SendPurchaseEvent build a PMSRequestData, serialize its body and hand it to
 * AddNewRequest, which drops duplicates, appends the request and calls SendRequests. Completion
 * callbacks update the retry counters, free a slot and call SendRequests again, so the queue
 * drains as responses arrive. One lazily created instance, kept across scene loads, owns the queue
 * and the session start time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace ProductManagementSDK {
    public class PMSServerController : MonoBehaviour {
        /// <summary>
        /// Reset on each login event; logout measures elapsed time from here.
        /// </summary>
        private DateTime sessionStartTime = DateTime.UtcNow;
        private const int RETRY_ALLOWED_PER_SESSION = 2;
        private const int RETRY_SESSION_ALLOWED = 5;

        bool initialized = false;
        private const int PARALLEL_REQUESTS = 3;
        private const int QUEUE_SIZE = 10;
        /// <summary>
        /// Requests handed to the web controller and not yet completed; the code keeps this between
        /// 0 and PARALLEL_REQUESTS.
        /// </summary>
        private int activeRequestCount;

        Internal.PMSWWWController wwwController = null;
        List<PMSRequestData> pendingRequests = null;
        private static PMSServerController instance;

        // USE THESE PARAMETER TO ENABLE/DISABLE ANALYTICS
        bool sendEvents = true;
        /// <summary>
        /// Per-instance counter stamped into eventnumber, so events are numbered 1, 2, 3 in the
        /// order they are built.
        /// </summary>
        int eventId = 1;

        // URL
        string SETTING_URL = "https://analytics.example/DevAnalytics";
        /// <summary>
        /// Looks for an existing controller in the scene first and builds a new GameObject, kept
        /// across scene loads, only when none exists. Init runs only on a call that finds instance
        /// null; pendingRequests stays null until then, so requests must not be added before this
        /// has run.
        /// </summary>
        public static PMSServerController SharedInstance()
        {

            if (instance == null)
            {
                instance = FindObjectOfType<PMSServerController>();
                if (instance == null)
                {
                    GameObject PMSMonoObj = new GameObject("PMSServerController");
                    instance = PMSMonoObj.AddComponent<PMSServerController>();
                    DontDestroyOnLoad(PMSMonoObj);
                }

                if (!instance.initialized)
                {
                    instance.Init();
                }
            }
            return instance;
        }

        /// <summary>
        /// Creates the queue and the web controller before anything uses them, and touches the
        /// shared user data before any request copies from it.
        /// </summary>
        private void Init() {
            activeRequestCount = 0;
            wwwController = new Internal.PMSWWWController();
            pendingRequests = new List<PMSRequestData>();
            initialized = true;
            // load cache user data
            PMSUserData.sharedData();

            // load pending request
            LoadPendingRequests();
        }


        private void Start() {
        }

        #region Request handling methods
        /// <summary>
        /// A linear scan with SameEvent: a match with any entry still in the list, whether pending,
        /// in progress or parked as RetryFailed, silently discards the new request. Example: two
        /// SendEvent(login) calls with no detail before the first completes leave one entry, while
        /// the second event number is still used up.
        /// </summary>
        private void AddNewRequest(PMSRequestData data) {
            // Check duplicates
            bool matchfound = false;
            for (int i = 0; i < pendingRequests.Count; i++) {
                PMSRequestData d = pendingRequests[i];
                if (data.SameEvent(d)) {
                    matchfound = true;
                    break;
                }
            }

            // No duplicates event of same name , discart
            if (matchfound)
                return;

            pendingRequests.Add(data);

            SavePendingRequests();

            // Sending at once lets a new event go out when a slot is free, without waiting for
            // another completion.
            SendRequests();
        }

        // NOTE : THIS WILL AFFECT ANALYTICS DURING RETRIES PHASE
        private void RemoveRequest(PMSRequestData data) {
            if (pendingRequests.Contains(data)) {
                pendingRequests.Remove(data);

                SavePendingRequests();
            }
        }

        // SEND PENDING REQUESTS TO SERVER
        private void SendRequests() {

            // Walks the queue in order and starts Pending entries until three are in flight;
            // marking each one Inprogress keeps later passes from sending it twice. With 2 active
            // and three Pending entries, only the first of them is started.
            if (activeRequestCount < PARALLEL_REQUESTS) {
                for (int i = 0; i < pendingRequests.Count; i++) {
                    PMSRequestData data = pendingRequests[i];
                    if (data.state == PMSRequestState.Pending) {
                        // Remove after you get a response

                        data.state = PMSRequestState.Inprogress;
                        activeRequestCount++;
                        wwwController.MakeApiCall(data);

                        if (activeRequestCount >= PARALLEL_REQUESTS)
                            break;
                    }
                }
            }
        }

        // NOTE : THIS WILL AFFECT ANALYTICS DURING RETRIES PHASE
        bool OnRequestCompletionCallback(PMSRequestData data, bool success) {
            // Success removes the entry. Example: the first failure makes retryCountPerSession 1,
            // so the entry goes back to Pending; the second makes it 2, which parks it as
            // RetryFailed and bumps retrySessionCount, or removes it if that count had already
            // reached 5. Returns false only when the request was put back to Pending.
            bool entryDeleted = false;
            if (success) {
                RemoveRequest(data);
                entryDeleted = true;
            }
            else {
                // NOTE : THIS WILL AFFECT ANALYTICS DURING RETRIES PHASE
                data.retryCountPerSession++;
                if (data.retryCountPerSession < RETRY_ALLOWED_PER_SESSION)
                    data.state = PMSRequestState.Pending;
                else {
                    if (data.retrySessionCount < RETRY_SESSION_ALLOWED) {
                        data.retrySessionCount++;
                        data.state = PMSRequestState.RetryFailed;
                        entryDeleted = true;
                    }
                    else {
                        RemoveRequest(data);
                        entryDeleted = true;
                    }
                }
            }

            // Frees the slot for every outcome; the clamp keeps an extra completion from pushing
            // the count below zero.
            activeRequestCount--;
            activeRequestCount = activeRequestCount >= 0 ? activeRequestCount : 0;

            return entryDeleted;
        }

        public void SaveState() {
            SavePendingRequests();
        }

        private void SavePendingRequests() {
        }

        void WriteRequest(PMSRequestData data, int count) {
        }

        private void LoadPendingRequests() {
        }
        #endregion
        #region PUBLIC METHODS
        public void SetEnabled(bool flag) {
            sendEvents = flag;
        }

        /// <summary>
        /// Affects only requests built after this call; queued ones keep the FullUrl they were
        /// given.
        /// </summary>
        public void SetUrl(string url) {
            SETTING_URL = url;
        }

        /// <summary>
        /// Does nothing while sending is turned off through SetEnabled.
        /// </summary>
        public void SendEvent(PMSEventName eventName, string eventDetail = "", int currency1 = 0, int currency2 = 0, string customData = "") {
            if (sendEvents) {
                PMSRequestData data = new PMSRequestData();
                data.eventType = eventName;
                data.FullUrl = SETTING_URL;

                data.body.eventtype = getEventType(eventName);
                data.body.customevent = eventName.ToString();
                data.body.customeventdata = eventDetail;

                data.body.eventnumber = eventId;
                eventId++;

                string payload = JsonUtility.ToJson(data.body);
                data.JsonData = payload;
                data.type = PMSRequestType.Post;

                data.InvokeSuccessCallback = PostDataSuccessCallback;
                data.ErrorCallback = PostDataFailureCallback;

                AddNewRequest(data);
                // Runs after this request was built and serialized, so a session count or length
                // changed by this login or logout shows up only in later events.
                UpdateEventsData(eventName);
            }
        }

        /// <summary>
        /// Same flow as SendEvent with purchase fields added; currency1 becomes inappvalue, and
        /// session data is not updated here.
        /// </summary>
        public void SendPurchaseEvent(PMSEventName eventName, string eventDetail = "", string productId = "", string reward = "", float amountPaid = 0, int currency1 = 0, int currency2 = 0, string customData = "") {
            if (sendEvents) {
                PMSRequestData data = new PMSRequestData();
                data.eventType = eventName;
                data.FullUrl = SETTING_URL;

                data.body.productid = productId;
                data.body.inappvalue = currency1;
                data.body.purchasereward = reward;
                data.body.amountpaid = amountPaid;

                data.body.eventtype = getEventType(eventName);
                data.body.customevent = eventName.ToString();
                data.body.customeventdata = eventDetail;

                data.body.eventnumber = eventId;
                eventId++;

                string payload = JsonUtility.ToJson(data.body);
                data.JsonData = payload;
                data.type = PMSRequestType.Post;

                data.InvokeSuccessCallback = PostDataSuccessCallback;
                data.ErrorCallback = PostDataFailureCallback;

                AddNewRequest(data);
            }
        }
        #endregion

        #region PRIVATE
        /// <summary>
        /// Both callbacks finish the request and then fill free slots, so one completion can start
        /// the next pending event.
        /// </summary>
        private void PostDataSuccessCallback(PMSRequestData  data, String response) {
            OnRequestCompletionCallback(data, true);

            SendRequests();
        }

        private void PostDataFailureCallback(PMSRequestData data, String error) {
            // FAILED REQUEST

            OnRequestCompletionCallback(data, false);

            SendRequests();
        }

        /// <summary>
        /// Login resets the session clock and increments the session count; logout stores the whole
        /// seconds elapsed. Example: a logout 90.7 seconds after login stores 90 and restarts the
        /// clock; under one second, nothing is stored and the clock keeps running.
        /// </summary>
        void UpdateEventsData(PMSEventName eventName) {
            if (eventName == PMSEventName.login) {
                sessionStartTime = DateTime.UtcNow;
                PMSUserData.sharedData().incrementSessionCount();
            }
            else if (eventName == PMSEventName.logout) {
                TimeSpan time = DateTime.UtcNow - sessionStartTime;
                int seconds = (int)time.TotalSeconds;
                if (seconds > 0) {
                    sessionStartTime = DateTime.UtcNow;
                    PMSUserData.sharedData().setSessionLength(seconds);
                }
            }
        }

        #endregion

        #region Helper functions
        /// <summary>
        /// Maps event names to the numeric eventtype: 1 for session events, 2 for IAP events, 500
        /// for everything else.
        /// </summary>
        int getEventType(PMSEventName eventName) {

            if (eventName == PMSEventName.login || eventName == PMSEventName.logout) {
                return 1;
            }
            else if (eventName == PMSEventName.iAPPurchased || eventName == PMSEventName.iAPClicked
            || eventName == PMSEventName.iAPCancelled) {
                return 2;
            }

            return 500;
        }
        #endregion
    }
}
