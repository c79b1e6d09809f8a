/*
 * Drives one modal dialog at a time, plus a reusable floating message, on top of views created by
 * the view stack. Each Show method builds a dialog prefab, animates it in and fills its texts. It
 * also stores the confirm and close callbacks in shared fields, replacing any earlier ones. The
 * button handlers run the stored callback and then Close, which animates the current dialog out
 * and destroys it when the animation ends. Since only one dialog reference is kept, each Show
 * method first removes or closes the previous dialog.
 */
using UnityEngine;

public class cCommonDialog : Singleton<cCommonDialog>
{
    /// <summary>
    /// Each Show call sets these callbacks and Close does not clear them, so they last until the
    /// next Show replaces them.
    /// </summary>
    private CallBackDelegate confirmCallBack = null;
    private CallBackDelegate closeCallBack = null;
    private GameObject commonDialog = null;
    /// <summary>
    /// Close sets this to null to mark that no dialog is open, while commonDialog still points at
    /// the last created object.
    /// </summary>
    private rCommonDialog commonDialogReference = null;
    /// <summary>
    /// The floater is created on the first ShowFloater and reused afterwards; it is hidden rather
    /// than destroyed.
    /// </summary>
    private rFloater floaterView = null;

    public void ShowCommonDialog(string title, string body, Sprite iconImage = null, string yesBtnText = "OK", CallBackDelegate closeBtnCallBack = null, CallBackDelegate yesBtnCallBack = null)
    {
        // The previous dialog is destroyed at once, with no closing sound or animation, unlike the
        // other Show methods, which go through Close.
        if (commonDialog != null)
        {
            GameObject.Destroy(commonDialog);
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuOpen);
        commonDialog = Singleton<cViewStack>.Instance.CreateView("CommonDialog", Singleton<cGame>.Instance.CurrentGameState, CloseButtonClicked, ViewScreenType.Dialog, Layer.Top, false);
        commonDialogReference = commonDialog.GetComponent<rCommonDialog>();
        Singleton<cAnimation>.Instance.PlayPunchAnimation(commonDialogReference.commonDialogUITransform, 0.15f);
        cUtils.ResetRectTranformOffset(commonDialog);
        commonDialogReference.titleTxt.text = title;
        commonDialogReference.bodyTxt.text = body;
        // With no icon given, the prefab's own sprite stays in place.
        if (iconImage != null)
        {
            commonDialogReference.iconImg.sprite = iconImage;
        }

        commonDialogReference.confirmBtn.gameObject.SetActive(true);
        commonDialogReference.closeBtn.gameObject.SetActive(true);
        commonDialogReference.confirmBtnTxt.text = yesBtnText;
        confirmCallBack = yesBtnCallBack;
        closeCallBack = closeBtnCallBack;
    }

    /// <summary>
    /// Works like the overload above, then shows buttonIcon on the confirm button's icon image, or
    /// hides that image when buttonIcon is null. This overload has no defaults, so every argument
    /// must be passed.
    /// </summary>
    public void ShowCommonDialog(string title, string body, Sprite iconImage, string yesBtnText, Sprite buttonIcon, CallBackDelegate closeBtnCallBack, CallBackDelegate yesBtnCallBack)
    {
        ShowCommonDialog(title, body, iconImage, yesBtnText, closeBtnCallBack, yesBtnCallBack);
        if (buttonIcon != null)
        {
            commonDialogReference.buttonIconImg.sprite = buttonIcon;
            commonDialogReference.buttonIconImg.gameObject.SetActive(true);
        }
        else
        {
            commonDialogReference.buttonIconImg.gameObject.SetActive(false);
        }
    }

    public void ShowFloater(string text)
    {
        if (floaterView == null)
        {
            GameObject floaterObject = Singleton<cViewStack>.Instance.CreateView("Floater", Singleton<cGame>.Instance.CurrentGameState, CloseButtonClicked, ViewScreenType.Dialog, Layer.Top, true);
            floaterView = floaterObject.GetComponent<rFloater>();
        }

        floaterView.messageText.text = text;
        floaterView.gameObject.SetActive(true);
        // HideFloater runs when the animation finishes and deactivates the floater so the next
        // call can reuse it.
        Singleton<cAnimation>.Instance.PlayFloaterAnimation(floaterView.messageTextContainer, HideFloater);
    }

    public void ShowQuitDialog(string title, string body, string yesBtnText, CallBackDelegate closeBtnCallBack, CallBackDelegate yesBtnCallBack)
    {
        // An open dialog is closed with its animation and destroyed later through a captured
        // reference, so the new dialog below can take over the fields straight away.
        if (commonDialog != null)
        {
            Close();
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuOpen);
        commonDialog = Singleton<cViewStack>.Instance.CreateView("QuitDialog", Singleton<cGame>.Instance.CurrentGameState, CloseButtonClicked, ViewScreenType.Dialog, Layer.Top, false);
        commonDialogReference = commonDialog.GetComponent<rCommonDialog>();
        Singleton<cAnimation>.Instance.PlayPunchAnimation(commonDialogReference.commonDialogUITransform, 0.15f);
        cUtils.ResetRectTranformOffset(commonDialog);
        commonDialogReference.titleTxt.text = title;
        commonDialogReference.bodyTxt.text = body;
        commonDialogReference.confirmBtn.gameObject.SetActive(true);
        commonDialogReference.closeBtn.gameObject.SetActive(true);
        commonDialogReference.confirmBtnTxt.text = yesBtnText;
        confirmCallBack = yesBtnCallBack;
        closeCallBack = closeBtnCallBack;
    }


    public void ShowConfirmationDialog(string title, string body, string yesBtnText, string noBtnText, CallBackDelegate closeBtnCallBack, CallBackDelegate yesBtnCallBack)
    {
        if (commonDialog != null)
        {
            Close();
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuOpen);
        commonDialog = Singleton<cViewStack>.Instance.CreateView("ConfirmationDialog", Singleton<cGame>.Instance.CurrentGameState, CloseButtonClicked, ViewScreenType.Dialog, Layer.Top, false);
        commonDialogReference = commonDialog.GetComponent<rCommonDialog>();
        Singleton<cAnimation>.Instance.PlayPunchAnimation(commonDialogReference.commonDialogUITransform, 0.15f);
        cUtils.ResetRectTranformOffset(commonDialog);
        commonDialogReference.titleTxt.text = title;
        commonDialogReference.bodyTxt.text = body;
        commonDialogReference.confirmBtn.gameObject.SetActive(true);
        commonDialogReference.closeBtn.gameObject.SetActive(true);
        commonDialogReference.confirmBtnTxt.text = yesBtnText;
        // Only this variant sets the cancel button text, so its prefab must provide cancelBtnTxt.
        commonDialogReference.cancelBtnTxt.text = noBtnText;
        confirmCallBack = yesBtnCallBack;
        closeCallBack = closeBtnCallBack;
    }

    private void HideFloater()
    {
        floaterView.gameObject.SetActive(false);
    }

    public void ConfirmButtonClicked()
    {
        // The callback runs before Close, so if the callback opens another dialog, Close then acts
        // on that new one.
        if (confirmCallBack != null)
        {
            confirmCallBack();
        }

        Close();
    }

    public void CloseButtonClicked()
    {
        if (closeCallBack != null)
        {
            closeCallBack();
        }

        Close();
    }

    public void Close()
    {
        // A null reference means no dialog is open or one is already closing, so repeated calls do
        // nothing.
        if (commonDialogReference == null)
        {
            return;
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);
        // The object is copied to a local so the delayed destroy removes this dialog even if a
        // Show call reassigns commonDialog before the closing animation ends.
        GameObject closingDialog = commonDialog;
        Singleton<cAnimation>.Instance.PlayPunchAnimation(commonDialogReference.commonDialogUITransform, 0.1f, () => GameObject.Destroy(closingDialog));
        commonDialogReference = null;
    }

    public void DestoryUIObjects()
    {
        // Destroys the dialog immediately, skipping the sound and animation that Close plays.
        GameObject.Destroy(commonDialog);
    }

    public delegate void CallBackDelegate();
}
