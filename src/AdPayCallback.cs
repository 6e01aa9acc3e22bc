/*
 * Receives purchase results from the Java pay side as comma-separated text, stores the no-ads flag
 * in PlayerPrefs and hands the pay id and text once to the callback set through SetCallback.
 */
using System;
using UnityEngine;
 
public class AdPayCallback : MonoBehaviour {

    private Action<int, string> callback;
    private static AdPayCallback mInstance;
	public static AdPayCallback Instance {
		get { return mInstance; }
	}
	void Awake ()
	{
        Debug.Log("+++AdPayCallback Awake: "); 
        mInstance = this;
		DontDestroyOnLoad (gameObject);
	}

    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] resultArr = result.Split(',');
            // Example: "1,5,abc" sets NoAds to 1 and calls the callback with 5 and "abc". A first
            // field other than "1" is ignored, and a successful result needs at least three
            // fields.
            if (resultArr[0].Equals("1"))
            {
                CheckAdFree(int.Parse(resultArr[0]));
                Debug.Log("+++AdPayCallback payid : " + resultArr[1]);
                Debug.Log("+++AdPayCallback payStr : " + resultArr[2]);
                if (callback != null)
                {
                    callback(int.Parse(resultArr[1]), resultArr[2]);
                    // Cleared after one use, so each purchase needs its own SetCallback.
                    callback = null;
                }
            }
        }
    }


    public void SetCallback(Action<int, string> action)
    {
        callback = action;   
    }


   public void CheckAdFree(int resultID)
    {
        PlayerPrefs.SetInt("NoAds", resultID);
        
    }

	

}
