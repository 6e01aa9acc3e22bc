/*
 * Saves a gun's owned flag as NAME_OWNED, 1 or 0, which ProfileGunData reads back.
 */
using UnityEngine;

public class Profile
{
    public static void UpdateGun(string name)
    {
        PlayerPrefs.SetInt(name + "_OWNED", ProfileGunData.GetGunData(name).isOwned ? 1 : 0);
        PlayerPrefs.Save();
    }
}
