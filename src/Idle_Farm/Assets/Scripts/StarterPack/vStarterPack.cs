/*
 * Shows the starter-pack offer as a dialog and fills it from the first starter pack in the economy
 * data. Open creates the view, plays an opening punch animation, fills the texts and reports the
 * opening to the PMS server. Close plays a shorter punch animation, and the view object is
 * destroyed only when that animation finishes. Both the view object and its rStarterPack reference
 * are set in Open, so Close has nothing to do until Open has run.
 */
using System;
using ProductManagementSDK;
using UnityEngine;

public class vStarterPack
{
    private GameObject starterPackObject;
    private rStarterPack starterPackReference;

    public void Open()
    {
        // The view's close action is cStarterPack's Close, passed in as a callback.
        starterPackObject = Singleton<cViewStack>.Instance.CreateView ("StarterPack", GameState.GamePlay, Singleton<cStarterPack>.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
        starterPackReference = starterPackObject.GetComponent<rStarterPack>();

        Singleton<cAnimation>.Instance.PlayPunchAnimation(starterPackReference.starterUITransform, 0.15f);

        PopulateStarterPack();

        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenedLimitedOffer, string.Empty, 0, 0, string.Empty);
    }

    public void Close()
    {
        // If Close runs before Open, the reference is still null, so no sound, animation or event
        // happens.
        if (starterPackReference == null)
        {
            return;
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);

        // DestoryUIObjects is given as the animation's completion callback, so the view stays on
        // screen until the punch animation ends.
        Singleton<cAnimation>.Instance.PlayPunchAnimation(starterPackReference.starterUITransform, 0.1f, DestoryUIObjects);

        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIClosedLimitedOffer, string.Empty, 0, 0, string.Empty);
    }

    public void DestoryUIObjects()
    {
        UnityEngine.Object.Destroy (starterPackObject);
    }

    private void PopulateStarterPack()
    {
        mStarterPack starterPack = Singleton<cEconomyReader>.Instance.StarterPacksList[0];

        // The coin reward is three days of idle income (86,400 seconds × 3 = 259,200 seconds), but
        // never less than 1E12. For example, idle cash of 1,000,000 per second gives 2.592E11,
        // which is below the floor, so the pack shows 1E12.
        starterPack.CoinAmount = Math.Max(Singleton<cPlayer>.Instance.GetIdleCash() * 60d * 60d * 24d * 3d, 1E12d);

        starterPackReference.bundleID = starterPack.BundleID;
        starterPackReference.x10MutliplierCountTxt.text = "x" + starterPack.X10MutliplierCount;
        starterPackReference.x2MutliplierCountTxt.text = "x" + starterPack.X2MutliplierCount;
        starterPackReference.superCashTxt.text = starterPack.SuperCashAmount + string.Empty;
        starterPackReference.coinTxt.text = Singleton<cUtils>.Instance.GetUICurrency(starterPack.CoinAmount);
        starterPackReference.priceTxt.text = Singleton<cInappHelper>.Instance.GetLocalisedItemPrice(starterPack.BundleID);
        // The struck-through price comes from a fixed product ID, not from the pack's own bundle
        // ID.
        starterPackReference.strikedPriceText.text = Singleton<cInappHelper>.Instance.GetLocalisedItemPrice("com.alvezo.idlefarm.google.trunkfull");
    }
}
