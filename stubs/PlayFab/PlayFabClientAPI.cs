// Stand-in for the PlayFab client SDK (PlayFab): login answers with an id made from the custom id, title data comes from
// PlayFab/TitleData.json beside the program, receipt validation always refuses; answers come on the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using OutsideServices;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public enum PlayFabErrorCode { InvalidParams, ReceiptAlreadyUsed, InvalidReceipt, ReceiptCancelled }

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public object CustomData;
	}

	public static class PlayFabClientAPI
	{
		static bool loggedIn;

		static PlayFabClientAPI() { Headless.ResetHooks += () => loggedIn = false; }

		/// <summary>The settings file that stands in for the title's data on the PlayFab server.</summary>
		static string TitleDataFile { get { return Path.Combine(AppContext.BaseDirectory, "PlayFab", "TitleData.json"); } }

		public static bool IsClientLoggedIn() { return loggedIn; }

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string playFabId = IdFor(request.CustomId ?? "");
			Later.Run(0f, () =>
			{
				loggedIn = true;
				resultCallback?.Invoke(new LoginResult { PlayFabId = playFabId });
			});
		}

		/// <summary>A stable PlayFab-style id (16 hex digits) for a custom id.</summary>
		static string IdFor(string customId)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(customId));
			return Convert.ToHexString(hash, 0, 8);
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Dictionary<string, string> data = ReadTitleData();
			Later.Run(0f, () => resultCallback?.Invoke(new GetTitleDataResult { Data = data }));
		}

		/// <summary>The settings file's keys and values (each value a string, as PlayFab title data is).</summary>
		static Dictionary<string, string> ReadTitleData()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			if (!File.Exists(TitleDataFile))
			{
				Debug.LogError("PlayFab stand-in: no title data file at " + TitleDataFile);
				return data;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(TitleDataFile)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
				}
			}
			AnalyticsReceiver.StartFor(data);
			return data;
		}

		/// <summary>Receipt validation: always refuses, as no purchase here is real.</summary>
		public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData)
		{
			Later.Run(0f, () => errorCallback?.Invoke(new PlayFabError
			{
				Error = PlayFabErrorCode.InvalidReceipt,
				ErrorMessage = "Invalid receipt: the receipt could not be validated",
				CustomData = customData
			}));
		}
	}
}
