// Stand-in for the PlayFab client SDK's request and result classes (PlayFab.ClientModels) that the game uses.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class LoginWithCustomIDRequest
	{
		public string TitleId;
		public bool? CreateAccount;
		public string CustomId;
	}

	public class LoginResult
	{
		public string PlayFabId;
	}

	public class GetTitleDataRequest { }

	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	public class ValidateGooglePlayPurchaseRequest
	{
		public string ReceiptJson;
		public string Signature;
		public string CurrencyCode;
		public uint? PurchasePrice;
	}

	public class ValidateGooglePlayPurchaseResult
	{
		public object CustomData;
	}
}
