/*
 * A singleton that persists across scenes, shows ads and icons through Evledex4Unity and turns
 * reported results into rewards. SetCallback stores one action, and handleResult runs it when it
 * receives "1". VideoForGetGun picks a video by gunName and registers VideoForGetGunCallBack,
 * which counts views per gun in PlayerPrefs and grants the gun at three. Item icons use isShowing
 * and isCanShow: a touch hides the icon and starts a 120-second cooldown in BeginCd. Several
 * coroutines are started by name so that a matching StopCoroutine call can cancel them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class AdVedioCallBack : MonoBehaviour
{


    /// <summary>
    /// One-shot action. handleResult runs it and then clears it, so a second success result without
    /// a new SetCallback only logs.
    /// </summary>
    private Action callback;
    /// <summary>
    /// Assigned in Awake, so Instance returns null until this component has woken.
    /// </summary>
    private static AdVedioCallBack mInstance;
    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }

    public UILabel gunTimesLabel;

    public int itemKey;

    public string freeGun01 = "Death";
    public string freeGun02 = "M21";
    public string freeGun03 = "Swift";

    public bool isShowingTrible= false;

    public bool isShowingGun = false;

    public string gunName = string.Empty;

    /// <summary>
    /// Cleared when an item icon is hidden or rewarded, and set back to true only by BeginCd.
    /// </summary>
    public bool isCanShow = true;

    /// <summary>
    /// Set by IEShowDelayIcon for names other than "p31", and read by LateUpdate to hide the icon
    /// on the next touch.
    /// </summary>
    public bool isShowing = false;

    public bool isCanTouch;


    void Awake()
    {
        Debug.Log ("+++AdVedioCallBack Awake: ");
        // The coroutine resumes only after its 1.8-second wait, so mInstance is assigned by the
        // time ShowFirstAd runs.
        StartCoroutine (IEShowFirstAd());
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(String result){
        Debug.Log("+++AdVedioCallBack handleResult: "+result);
        if(!string.IsNullOrEmpty(result)){
            // int.Parse throws on non-numeric text. Only the value 1 triggers the callback, and
            // any other number is ignored.
            int state = int.Parse(result);
            if (state == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
                else {
                    Debug.Log ("+++AdVedioCallBack is null!!!");
                }
            }
        }
    }

    public void SetCallback(Action action)
    {
        callback = action;
    }

    public void DelayShow()
    {
        StartCoroutine(IDelay());
    }

    IEnumerator IDelay()
    {
        yield return new WaitForSeconds(4);
        Evledex4Unity.Instance.ShowFirst();
    }

    IEnumerator IEShowFirstAd()
    {
        yield return new WaitForSeconds(1.8f);
        ShowFirstAd ();
    }

    public void ShowFirstAd(){
        Evledex4Unity.Instance.ShowFirst();
    }

    IEnumerator IEShowDelay(string adNumber)
    {
        Debug.Log("+++ IEnumerator IEShowDelay()");
        // Runs as soon as StartCoroutine is called, because it comes before the coroutine's only
        // yield.
        Evledex4Unity.Instance.ShowFullScreenAd(adNumber);
        yield break;
    }

    public void ShowDelayFullScreen(string adNumber) {
        Debug.Log ("+++ void ShowDelayFullScreen(string adNumber)");
        StartCoroutine ("IEShowDelay",adNumber);
    }

    public void CancelPauseAd() {
        Debug.Log ("+++ void CancelPauseAd()");
        StopCoroutine("IEShowDelay");
    }

    /// <summary>
    /// Polled every frame. The "p30" and "p31" checks are independent, and each can call
    /// ShowVideoAd on every frame its condition holds.
    /// </summary>
    public void LateUpdate(){
        //check if is can show icon 
        //show it 
        if (Evledex4Unity.Instance.CheckInVideoIconArea () && Evledex4Unity.Instance.iconName == "p30") {
            isCanTouch = false;
            Evledex4Unity.Instance.ShowVideoAd("30");
        }
        if (Evledex4Unity.Instance.CheckInVideoIconArea () && Evledex4Unity.Instance.iconName == "p31") {
            isCanTouch = false;
            Evledex4Unity.Instance.ShowVideoAd("31");
        }
        // Any touch while an item icon is showing hides it and starts the cooldown. For the other
        // icon state it only hides, with no cooldown.
        if (Input.touchCount > 0 && isShowing) {
            Debug.Log("+++ hide items icon");
            isShowing = false;
            isCanShow = false;
            StartCoroutine("BeginCd");
            Evledex4Unity.Instance.HiddenVideoIcon();

        } else  if(Input.touchCount > 0 && isShowingTrible){
            Evledex4Unity.Instance.HiddenVideoIcon();
        }
    }

    public void VideoForGetGun(){
        Debug.Log ("+++++ VideoForGetGun");
        Debug.Log (gunName);
        if (gunName == "Death") {
            Evledex4Unity.Instance.ShowVideoAd ("26");
        } else if (gunName == "M21") {
            Evledex4Unity.Instance.ShowVideoAd ("27");
        } else if (gunName == "Swift") {
            Evledex4Unity.Instance.ShowVideoAd ("28");
        }

        // Registered even when gunName matches none of the three names, in which case no video is
        // requested.
        SetCallback (VideoForGetGunCallBack);
    }

    public void VideoForGetGunCallBack(){
        RecordVideoForGunTimes (gunName);
    }

    public void VideoForGetGunCallBackIcon(){
        Evledex4Unity.Instance.HiddenVideoIcon ();
        RecordVideoForGunTimesIcon (gunName);
        Evledex4Unity.Instance.ShowVideoIcon (Evledex4Unity.IconType.freeGun);
    }

    public void RecordVideoForGunTimes(string gunName){
        // The key is the gun name plus "_TIMES". For example, "M21_TIMES" going from 2 to 3 sets
        // the label to "3/3" and grants the gun. Later calls keep counting and run the grant
        // branch again.
        PlayerPrefs.SetInt (gunName+"_TIMES",PlayerPrefs.GetInt (gunName+"_TIMES",0)+1);
        PlayerPrefs.Save ();
        gunTimesLabel.text = PlayerPrefs.GetInt (gunName+"_TIMES",0)+"/3";
        if (PlayerPrefs.GetInt (gunName+"_TIMES",0) >= 3) {
            ProfileGunData.GetGunData (gunName).isOwned = true;
            Profile.UpdateGun (gunName); 
            MenuArsenalWeapon.instance.weaponInfos.SetPrice (gunName,0,0);
            Menu.INSTANCE.mBottomBar.bArsenalWeapon.ResetEquip();
            Menu.INSTANCE.mBottomBar.bWeaponTypeBar.ResetOwn();
            MessageBox.INSTANCE.Show (3,0,0,0);
        }
    }

    /// <summary>
    /// Uses the same counter as RecordVideoForGunTimes, but reports through a toast and leaves the
    /// menu UI and label untouched.
    /// </summary>
    public void RecordVideoForGunTimesIcon(string gunName){
        PlayerPrefs.SetInt (gunName+"_TIMES",PlayerPrefs.GetInt (gunName+"_TIMES",0)+1);
        PlayerPrefs.Save ();
        if (PlayerPrefs.GetInt (gunName+"_TIMES",0) >= 3) {
            ProfileGunData.GetGunData (gunName).isOwned = true;
            Profile.UpdateGun (gunName); 
            string result = "Congratulations! You Get "+gunName+" now.Enjoy it!!!";
            Evledex4Unity.Instance.Toast(result);

        }
    }

    public void VideoCallBackGold(){
        // The message is passed as "kind,amount", here "gold,5".
        MessageBox.INSTANCE.ShowWithMsg (MessageBox.Type.CALLBACK,0,0,0,"gold,"+5);
    }

    public void VideoCallBackCash(){
        MessageBox.INSTANCE.ShowWithMsg (MessageBox.Type.CALLBACK,0,0,0,"cash,"+1500);
    }

    public void VideoCallBackSilver(){
        MessageBox.INSTANCE.ShowWithMsg (MessageBox.Type.CALLBACK,0,0,0,"silver,"+5);
    }

    public void VideoCallBackItems(){
        isCanShow = false;
        isShowing = false;
        Evledex4Unity.Instance.HiddenVideoIcon ();
        // An itemKey matching none of the three cases shows no message, but the cooldown still
        // starts.
        switch (itemKey) {
	    case (int)GameConstants.ItemsAndPrice.Grenade:
		    MessageBox.INSTANCE.ShowWithMsg (MessageBox.Type.CALLBACK, 0, 0, 0,"grenade,"+1);
		    break;
	    case (int)GameConstants.ItemsAndPrice.BloodBox_M:
		    MessageBox.INSTANCE.ShowWithMsg (MessageBox.Type.CALLBACK, 0, 0, 0,"bloodbox,"+1);
            break;
	    case (int)GameConstants.ItemsAndPrice.CoinBox_S:
		    MessageBox.INSTANCE.ShowWithMsg (MessageBox.Type.CALLBACK, 0, 0, 0,"boxcopper,"+1);
		    break;	
        }
        StartCoroutine("BeginCd");
    }

    IEnumerator BeginCd()
    {
        yield return new WaitForSeconds(120);//2mins
        isCanShow = true;
    }

    public void ShowDelayIcon(string name)
    {
        StartCoroutine("IEShowDelayIcon",name);
    }

    IEnumerator IEShowDelayIcon(string name)
    {
        // Any name other than "p31" waits 1 second, sets isShowing and shows a large icon. "p31"
        // waits 2 seconds and uses ShowVideoIcon instead. A null name throws here.
        if(!name.Equals("p31")){
            yield return new WaitForSeconds(1f);
            AdVedioCallBack.Instance.isShowing = true;
            Evledex4Unity.Instance.ShowLargeIcon (name,"29",50,50, 760, 700);
        } else {
            yield return new WaitForSeconds(2f);
            Evledex4Unity.Instance.ShowVideoIcon (name,"31",50,110, 300, 260, false);
        }
    }

    public void CancelIEIcon()
    {
        // Stops only runs started through ShowDelayIcon, because it matches them by the
        // coroutine's name.
        StopCoroutine("IEShowDelayIcon");
    }
}
