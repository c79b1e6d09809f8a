/*
 * Logs the device into PlayFab with its unique device identifier as a custom ID, creating the
 * account if needed, then fetches title data and hands it to cPlayfabGameData. A successful login
 * also sets the analytics user ID. Google Play purchases are validated and the outcome is reported
 * to cInappHelper, with the purchase object carried through the call as custom data.
 */
using PlayFab;
using PlayFab.Json;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class cPlayfabServer : Singleton<cPlayfabServer>
{
    bool isLogin = false;
	int _loginTryCount = 0;
    string _playfabID = string.Empty;

    public string PlayfabID {
        get {
            return _playfabID;
        }
    }

    /// <summary>
    /// Resets the login state before each attempt, so a repeat call starts with a fresh retry
    /// allowance.
    /// </summary>
    public void Open() {
        _playfabID = string.Empty;
        isLogin = false;
        _loginTryCount = 0;
		LoginPlayfab();
    }

	public void Close() {
			
	}

    void LoginPlayfab() {
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest {
				TitleId = kPlayfabServer.kTitleID,
                CreateAccount = true,
				CustomId = SystemInfo.deviceUniqueIdentifier
        };
        PlayFabClientAPI.LoginWithCustomID(request, LoginSuccessCallback, LoginFailCallback);
    }

	void LoginSuccessCallback(LoginResult result) {
		_playfabID = result.PlayFabId;
        isLogin = true;
        ProductManagementSDK.PMSUserData.sharedData().setUserId(_playfabID);
        RequestTitleData();
	}

	/// <summary>
	/// Retries once: the first failure calls LoginPlayfab again and raises the count, and later
	/// failures are ignored until Open resets it.
	/// </summary>
	void LoginFailCallback(PlayFabError error) {
        if (_loginTryCount == 0) {
            LoginPlayfab();
            _loginTryCount++;
        }
    }

	void RequestTitleData() {
		GetTitleDataRequest request = new GetTitleDataRequest();
		PlayFabClientAPI.GetTitleData(request, TitleDataSuccessCallback, TitleDataFailCallback);
    }

	void TitleDataSuccessCallback(GetTitleDataResult result) {
        Dictionary<string, string> data = result.Data;
        Singleton<cPlayfabGameData>.Instance.LoadGameSettings(data);
    }

	void TitleDataFailCallback(PlayFabError error) {

    }

    /// <summary>
    /// Fails the purchase at once when the client is not logged in; otherwise the receipt is sent
    /// with the product as custom data, so both callbacks can recover it.
    /// </summary>
    public void ValidateIAP(mStoreRecipt product) {
        if(!PlayFabClientAPI.IsClientLoggedIn()) {
            Debug.Log("Verify Error : Not Logged In");
            Singleton<cInappHelper>.Instance.PurchaseFailed(product, "Not Logged in");
        }
        else {
			ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest();
			request.ReceiptJson = product.Receipt;
			request.Signature = product.Signature;
			request.CurrencyCode = product.CurrencyCode;
			request.PurchasePrice = product.PurchasePrice;
            PlayFabClientAPI.ValidateGooglePlayPurchase(request, ValidateIAPSuccessCallback, ValidateIAPErrorCallback, product);
        }
    }

    void ValidateIAPSuccessCallback(ValidateGooglePlayPurchaseResult result) {
        mStoreRecipt product = (mStoreRecipt)result.CustomData;
        Singleton<cInappHelper>.Instance.PurchaseSuccess(product);
    }

	/// <summary>
	/// Only these four receipt or parameter errors report a failure to cInappHelper; other errors
	/// are only logged and lead to neither PurchaseSuccess nor PurchaseFailed from here.
	/// </summary>
	void ValidateIAPErrorCallback(PlayFabError error) {
		if (error.Error == PlayFabErrorCode.InvalidParams || 
			   error.Error == PlayFabErrorCode.ReceiptAlreadyUsed ||
			      error.Error == PlayFabErrorCode.InvalidReceipt ||
				     error.Error == PlayFabErrorCode.ReceiptCancelled) {

            mStoreRecipt product = (mStoreRecipt)error.CustomData;
            Singleton<cInappHelper>.Instance.PurchaseFailed(product, error.ErrorMessage);
        }
        Debug.Log("Verify Error : " + error.ErrorMessage);
    }
}
