/*
 * One queued analytics request: its send state, retry counters, target URL, serialized JSON,
 * callbacks and the body it was built from. The constructor copies the current shared user data
 * into a new body, and SameEvent lets the queue drop a request whose event name and detail match
 * one already queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ProductManagementSDK {
    public class PMSRequestData {

        /// <summary>
        /// SendRequests dispatches only Pending entries and marks them Inprogress; the completion
        /// handler moves them back to Pending or to RetryFailed.
        /// </summary>
        public PMSRequestState state;
        public PMSRequestType type;
        public PMSEventName eventType;

        /// <summary>
        /// Counts failures in the current session; once it reaches 2, the request is parked as
        /// RetryFailed instead of being resent.
        /// </summary>
        public int retryCountPerSession;
        /// <summary>
        /// Counts how often the request was parked; if it is already 5 when retries run out again,
        /// the request is dropped.
        /// </summary>
        public int retrySessionCount;
        public string FullUrl;

        public byte[] Payload;

        /// <summary>
        /// Body serialized at send time, so later changes to body do not alter it.
        /// </summary>
        public string JsonData;

        public Dictionary<string, string> RequestHeaders;

        public Action<PMSRequestData, string> InvokeSuccessCallback;
        public Action<PMSRequestData, string> ErrorCallback;
        public PMSRequestBody body;

        /// <summary>
        /// Values are a snapshot: later updates to the shared user data reach only requests built
        /// after them. Event-specific fields start blank or zero until SendEvent or
        /// SendPurchaseEvent fills them.
        /// </summary>
        public PMSRequestData() {
            body = new PMSRequestBody();
            body.productid = "";
            body.events = PMSUserData.sharedData().events;
            body.userid = PMSUserData.sharedData().userid;
            
            body.sessionlength = PMSUserData.sharedData().sessionlength;
            body.sessioncount = PMSUserData.sharedData().sessioncount;
            body.customevent = "";
            body.customeventdata = "";
            body.devicelanguag = PMSUserData.sharedData().devicelanguag;

            body.os = PMSUserData.sharedData().os;
            body.tutorialmode = PMSUserData.sharedData().tutorialmode;

            body.gameversion = PMSUserData.sharedData().gameversion;
            body.cohertdata = PMSUserData.sharedData().cohertdata;

            body.amountpaid = 0;
            body.totalplaytime = PMSUserData.sharedData().totalplaytime;
            body.store = PMSUserData.sharedData().store;
            body.advertisingid = PMSUserData.sharedData().advertisingid;
            body.appid = "Idle Farm Tycoon";
            body.inappvalue = 0;
            body.purchasereward = "";
            body.createdtime = PMSUserData.sharedData().createdtime;
            body.devicetype = PMSUserData.sharedData().devicetype;
            body.token = PMSUserData.sharedData().devicetype;
            body.signedin = PMSUserData.sharedData().signedin;

            body.apprated = PMSUserData.sharedData().apprated;
            body.vendorid = PMSUserData.sharedData().vendorid;
            body.customdata = "";
            body.country = PMSUserData.sharedData().country;
            body.lastevent1 = PMSUserData.sharedData().lastevent1;
            body.lastevent2 = PMSUserData.sharedData().lastevent2;
            body.lastevent3 = PMSUserData.sharedData().lastevent3;

            body.absegment = PMSUserData.sharedData().absegment;
            body.adscount = PMSUserData.sharedData().adscount;
            body.adsclickedcount = PMSUserData.sharedData().adsclickedcount;
            body.adsrewardedcount = PMSUserData.sharedData().adsrewardedcount;
            body.adsfailedcount = PMSUserData.sharedData().adsfailedcount;
            body.adsclosedcount = PMSUserData.sharedData().adsclosedcount;
        }

        /// <summary>
        /// Compares only customevent and customeventdata, so two requests for the same event with
        /// the same detail are equal whatever their other fields hold.
        /// </summary>
        public bool SameEvent(PMSRequestData otherEvent) {
            if (body.customevent != otherEvent.body.customevent)
                return false;
            if (body.customeventdata != otherEvent.body.customeventdata)
                return false;
            return true;
        }
    }
}
