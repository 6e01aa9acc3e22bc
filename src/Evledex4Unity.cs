/*
 * Forwards Unity calls to two Android Java classes, one for ads, banners, icons and sharing and
 * one for payments, and keeps small per-player counters in PlayerPrefs. The singleton is built
 * lazily, and its Init fetches the current activity, initializes both Java classes, creates the
 * two callback GameObjects and counts the launch. NoAds, which AdPayCallback writes after a
 * successful purchase, suppresses ShowFullScreenAd. PLAYTIMES suppresses interval ads on the first
 * launch. The free-gun helpers share state with AdVedioCallBack: its progress label, gun names and
 * watch counts stored under gun name plus "_TIMES".
 */
using UnityEngine;
using System; 


public class Evledex4Unity {

    /// <summary>
    /// Created on first Instance access. The members below rely on Init having filled the Java
    /// handles and the activity.
    /// </summary>
    private static Evledex4Unity mInstance;
	private AndroidJavaClass  mAndroidAdClass;
    private AndroidJavaClass  mAndroidPayClass;
    private AndroidJavaObject mActivity;
    /// <summary>
    /// Set by ShowVideoIcon and cleared by HiddenVideoIcon. While it is false, CheckInVideoIconArea
    /// returns false without asking Java.
    /// </summary>
    private bool isShowVideoIcon = false;

    /// <summary>
    /// Clone of the gold buy button made by CreateNewBtn. It stays null until then, and once it
    /// exists, later CreateNewBtn calls only refresh its label.
    /// </summary>
    public GameObject NewgoldButtonObj;
    /// <summary>
    /// Only written, by ShowVideoIcon, with the last icon name shown.
    /// </summary>
    public string iconName;
    
    #region own param

    private readonly string AndroidAdClassName = "doct.aunt.FruLab";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "doct.aunt.DriLab";
  

    #endregion
    public enum IconType
    {
        freeGun,
        threeItems
    }

    public static Evledex4Unity Instance
	{
		get{
			// mInstance is assigned only here, so Init runs once and later accesses return the
			// same object.
			if (mInstance == null)
            {
				mInstance = new Evledex4Unity();
				mInstance.Init();
			}
			return mInstance; 
		}
	}

	private void Init()
	{
		if (mAndroidAdClass == null)
        {
			mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
		}
        if (mAndroidPayClass == null)
        {
            mAndroidPayClass = new AndroidJavaClass(this.AndroidPayClassName);
        }
		if (mActivity == null)
        {
			// The using block disposes only the UnityPlayer class handle. The activity object kept
			// in mActivity stays usable.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass(UnityPlayerName))
			{
				mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
		if (mAndroidAdClass != null && mActivity != null)
        {
			mAndroidAdClass.CallStatic("init", mActivity);
		}
        if (mAndroidPayClass != null && mActivity != null)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }

        // The ad callback's name goes through SetHandleName together with the activity, while the
        // pay class gets only the name.
        GameObject adCallbackObj = new GameObject();
        adCallbackObj.name = "AdVedioCallBack";
        SetHandleName(adCallbackObj.name);
        adCallbackObj.AddComponent<AdVedioCallBack>();

        GameObject payCallbackObj = new GameObject();
        payCallbackObj.name = "PayCallback";
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("setHandleName", payCallbackObj.name);
        payCallbackObj.AddComponent<AdPayCallback>();

        // Counts this launch before anything else reads PLAYTIMES. ShowInterValAd depends on the
        // count.
        RecordTimes();

    }

    private void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    public void ShowBanner(string position)
    {
        Debug.Log("+++ ShowBanner: " + position);
        mAndroidAdClass.CallStatic("showBanner", mActivity, position);
    }

    public void CloseBanner()
    {
        mAndroidAdClass.CallStatic("closeBanner", mActivity);
    }

    public void ShowFullScreenAd(string type)
    {
        // NoAds stays 0 until AdPayCallback stores 1 for a successful purchase. Any nonzero value
        // skips the ad.
        if (PlayerPrefs.GetInt("NoAds",0) == 0)
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
        }
        


    }

    public void ShowFirst()
    {
        Debug.Log("+++ ShowFirst: ");
        // Unlike ShowFullScreenAd, this ignores NoAds and always requests full ad type "10".
        mAndroidAdClass.CallStatic("showFullAd", mActivity, "10");

    }

    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    public void MoreGame()
    {
        mAndroidAdClass.CallStatic("MoreGame", mActivity, "moregame");
    }




    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: " );
            mAndroidAdClass.CallStatic("showExitDialog", mActivity,"Are you sure exit game?");
        }
    }


    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" +msg);
        // Passes only the message, without the activity.
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void ShowVideoRewardDlg(int cash)
    {
        // Example: cash 100 shows "Gold: 200".
        string msg= String.Format("Congratulations! Get a double rewards, Gold: {0}", cash * 2);
        Toast(msg);
    }

    public void ShowVideoTribleRewardDlg(int cash)
    {
        // Integer division happens first. Cash 100 gives 50*3 = 150, and cash 101 also gives 150,
        // because 101/2 is 50.
        string msg = String.Format("Congratulations! Get a trible rewards, Gold: {0}", cash / 2 * 3);
        Toast(msg);
    }

    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        Debug.Log("+++ ShowVideoIcon: " + imgName);
        this.iconName = imgName;
        // Marks the icon as visible so CheckInVideoIconArea starts asking Java about touches.
        isShowVideoIcon = true;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);


    }


    public void HiddenVideoIcon()
    {
        Debug.Log("+++ HiddenVideoIcon");
        AdVedioCallBack.Instance.CancelIEIcon();
        // The flag is cleared before the Java hide, so touch checks stop at once.
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon()
    {
        ShowVideoIcon("p30", "30", 50, 110, 300, 260, true);
    }

    public void FbShare()
    {
        Debug.Log("+++ Share To Fb");
        mAndroidAdClass.CallStatic("shareFb",mActivity);
    }

    public bool CheckInVideoIconArea()
    {
        // Only the first touch counts, and only in its Began phase, so a held or moving finger
        // returns false. Its Unity screen coordinates, with the origin at bottom-left, go to
        // Java's checkVideoIconClick.
        if (!isShowVideoIcon)
            return false;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;

                bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
                Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: "+flag);
                return flag;
            }
        }
        return false;
    }

    public void ShowLargeIcon(string imgName, string position, int x, int y, int w, int h)
    {
        Debug.Log("+++ ShowLargeIcon(): " + imgName);
        mAndroidAdClass.CallStatic("showLargeIcon", imgName, position, x, y, w, h);
    }

    public void Pay(int payid)
    {
        // Both Pay overloads do nothing when the pay class handle is null.
        if (mAndroidPayClass!=null)
        {
            Debug.Log("+++ pay id: "+payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    public void Pay(int payid, string payStr)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    #region cash mode

    public int GetBonusCount()
    {
        return PlayerPrefs.GetInt("BonusCount", 0);
    }

    public bool IsNextDay()
    {
        DateTime nowTime = DateTime.Now;
        string lastTimeStr = PlayerPrefs.GetString("LastBonusDataTime", "");
        // An empty stored time means no bonus has been taken yet, so it counts as a new day.
        if (lastTimeStr == "")
            return true;
        // Parses the text SetBonusCount wrote with DateTime.ToString. Both use the current
        // culture.
        DateTime preDate = DateTime.Parse(lastTimeStr);
        // Only month and day are compared. A last bonus on 3 March and now 4 March gives true,
        // while the same date one year later gives false.
        if(nowTime.Month != preDate.Month || nowTime.Day!=preDate.Day)
            return true;
        return false;
    }

    public void SetBonusCount()
    {
        Debug.Log("+++  SetBonusCount");
        // Stamps the time IsNextDay compares against. BonusCount is only ever increased in this
        // class and never reset.
        PlayerPrefs.SetString("LastBonusDataTime", DateTime.Now.ToString());
        int count = PlayerPrefs.GetInt("BonusCount", 0);
        count++;
        PlayerPrefs.SetInt("BonusCount", count);
    }

    public int RemainSeconds()
    {
        DateTime nowTime = DateTime.Now;
        // Seconds until midnight, counting the current second. At 23:59:59 this gives 0+0+1 = 1,
        // and at 00:00:00 it gives 82800+3540+60 = 86400.
        return (23 - nowTime.Hour) * 3600 + (59 - nowTime.Minute) * 60 + (60 - nowTime.Second);
    }

    public int GetCashPurchaseTimes(int index)
    {
        Debug.Log("+++ GetCashPurchaseTimes: "+index);
        // Keys are the prefix plus the index, so index 2 reads "CashPurchaseTimes2". The result is
        // 0 when the key is unset.
        return PlayerPrefs.GetInt("CashPurchaseTimes" + index, 0);
    }

    public int GetGoldPurchaseTimes(int index)
    {
        Debug.Log("+++ GetGoldPurchaseTimes: " + index);
        return PlayerPrefs.GetInt("GoldPurchaseTimes" + index, 0);
    }

    public int GetPackagePurchaseTimes(int index)
    {
        Debug.Log("+++ GetPackagePurchaseTimes: " + index);
        return PlayerPrefs.GetInt("PackagePurchaseTimes" + index, 0);
    }

    public void AddCashPurchaseTimes(int index)
    {
        Debug.Log("+++ AddCashPurchaseTimes: " + index);
        // Stores 1 rather than incrementing, so these counts act as bought-or-not flags: 0 before
        // any purchase and 1 after one or more.
        PlayerPrefs.SetInt("CashPurchaseTimes" + index, 1);
    }

    public void AddGoldPurchaseTimes(int index)
    {
        Debug.Log("+++ AddGoldPurchaseTimes: " + index);
        PlayerPrefs.SetInt("GoldPurchaseTimes" + index, 1);
    }

    public void AddPackagePurchaseTimes(int index)
    {
        Debug.Log("+++ AddPackagePurchaseTimes: " + index);
        PlayerPrefs.SetInt("PackagePurchaseTimes" + index, 1);
    }

    public void ShowInterValAd(string adNumber)
    {
        // GetInt returns 0 when the key is missing. Init has already counted this launch, so
        // PLAYTIMES is 1 only on the first launch, and that skips the ad. Later launches go
        // through ShowFullScreenAd and its NoAds check.
        if (PlayerPrefs.GetInt("PLAYTIMES") != 1)
        {
            ShowFullScreenAd(adNumber);
        }
           
    }

    public void RecordTimes()
    {
        PlayerPrefs.SetInt("PLAYTIMES", PlayerPrefs.GetInt("PLAYTIMES", 0) + 1);
    }

    public void SetFreeGun(GameObject cashButtonObj, GameObject goldButtonObj, GameObject orLabelObj)
    {
        Debug.Log("+++++ setgun.......");
        // Hides the original cash button, gold button and the label between them. NewgoldButtonObj
        // must be non-null after CreateNewBtn for the last line.
        goldButtonObj.SetActive(false);
        cashButtonObj.SetActive(false);
        orLabelObj.SetActive(false);
        CreateNewBtn(goldButtonObj);

        NewgoldButtonObj.SetActive(true);
    }


    public void CreateNewBtn(GameObject goldButtonObj)
    {
        if (this.NewgoldButtonObj != null)
        {
            // The button already exists, so only the progress label is refreshed from the current
            // gun's watch count, for example "2/3".
            AdVedioCallBack.Instance.gunTimesLabel.text = PlayerPrefs.GetInt(AdVedioCallBack.Instance.gunName + "_TIMES", 0) + "/3";
            return;
        }
        
        // Clones the gold button at its world position and rotation.
        this.NewgoldButtonObj =  (GameObject)UnityEngine.Object.Instantiate(goldButtonObj,goldButtonObj.transform.position,goldButtonObj.transform.rotation);
        if (goldButtonObj.transform.parent != null)
        {
            Debug.Log("+++ confirmClearPanel.transform.parent== " + goldButtonObj.transform.parent.name);
            this.NewgoldButtonObj.transform.parent = goldButtonObj.transform.parent;
        }
        Debug.Log("+++ local Scale== " + this.NewgoldButtonObj.transform.localScale);
        // Setting transform.parent keeps the world scale, which can change localScale, so
        // localScale is reset to one.
        this.NewgoldButtonObj.transform.localScale = Vector3.one;
        this.NewgoldButtonObj.transform.FindChild("CostLabel").GetComponent<UILabel>().text = "WATCH 3 VIDEOS";
       // Retargets the clone's UIButtonMessage so a click sends VideoForGetGun to
       // AdVedioCallBack's object.
       this.NewgoldButtonObj.GetComponent<UIButtonMessage>().target = AdVedioCallBack.Instance.gameObject;
        this.NewgoldButtonObj.GetComponent<UIButtonMessage>().functionName = "VideoForGetGun";
        // The clone's BuyLabel becomes AdVedioCallBack's gunTimesLabel, so later refreshes update
        // this button.
        AdVedioCallBack.Instance.gunTimesLabel = this.NewgoldButtonObj.transform.FindChild("BuyLabel").GetComponent<UILabel>();
        AdVedioCallBack.Instance.gunTimesLabel.text = PlayerPrefs.GetInt(AdVedioCallBack.Instance.gunName + "_TIMES", 0) + "/3";
        // The button is created hidden, and SetFreeGun activates it.
        this.NewgoldButtonObj.SetActive(false);
    }

    public void CloseBtn()
    {
        if (this.NewgoldButtonObj != null)
            this.NewgoldButtonObj.SetActive(false);
    }
    /// <summary>
    /// 根据类型显示不同的有关视频按钮
    /// </summary>
    /// <param name="type"></param>
    public void ShowVideoIcon(IconType type)
    {
        // A freeGun request returns without showing anything.
        if (type == IconType.freeGun)
        {
            return;
        }
        else
        {
            // isCanShow works as a one-shot gate. It is cleared after an icon is scheduled, so
            // repeated calls show nothing until it is set true again outside this method.
            if (AdVedioCallBack.Instance.isCanShow)
            {
                // Random.Range with ints excludes the maximum, so itemKey is 1, 2 or 3. Each value
                // matches one case below and picks one of three icon names.
                AdVedioCallBack.Instance.itemKey = UnityEngine.Random.Range(1, 4);
                switch (AdVedioCallBack.Instance.itemKey)
                {
                    case 1:
                        AdVedioCallBack.Instance.ShowDelayIcon("p29001");
                        break;
                    case 2:
                        AdVedioCallBack.Instance.ShowDelayIcon("p29002");
                        break;
                    case 3:
                        AdVedioCallBack.Instance.ShowDelayIcon("p29003");
                        break;
                }
                AdVedioCallBack.Instance.isCanShow = false;
                // Routes the next video result to VideoCallBackItems.
                AdVedioCallBack.Instance.SetCallback(AdVedioCallBack.Instance.VideoCallBackItems);
            }
           

          }
    }

    public int GetFreeGunProcess()
    {
        // Checks the three free guns in order and returns the first one not owned, numbered 1 to
        // 3. It returns 0 once all three are owned.
        if (!ProfileGunData.GetGunData(AdVedioCallBack.Instance.freeGun01).isOwned)
            return 1;
        else if (!ProfileGunData.GetGunData(AdVedioCallBack.Instance.freeGun02).isOwned)
            return 2;
        else if (!ProfileGunData.GetGunData(AdVedioCallBack.Instance.freeGun03).isOwned)
            return 3;
        else
        {
            Debug.Log("+++ have get all guns!!!");
            return 0;
        }
    }

    public int GetCurGunProcess()
    {
        // Reads the watch count of the gun that GetFreeGunProcess points at. With all guns owned
        // it returns 0.
        switch (GetFreeGunProcess())
        {
            case 1:
                return PlayerPrefs.GetInt(AdVedioCallBack.Instance.freeGun01 + "_TIMES", 0);
            case 2:
                return PlayerPrefs.GetInt(AdVedioCallBack.Instance.freeGun02 + "_TIMES", 0);
            case 3:
                return PlayerPrefs.GetInt(AdVedioCallBack.Instance.freeGun03 + "_TIMES", 0);
            default:
                return 0;
        }
    }
    #endregion
}
