using System.Collections.Generic;
using UnityEngine;

public class ProfileGunData
{
    private static readonly Dictionary<string, ProfileGunData> guns = new Dictionary<string, ProfileGunData>();

    public bool isOwned;

    /// <summary>
    /// One record a gun, loaded the first time it is asked for, as Profile last saved it.
    /// </summary>
    public static ProfileGunData GetGunData(string name)
    {
        ProfileGunData data;
        if (!guns.TryGetValue(name, out data))
        {
            data = new ProfileGunData();
            data.isOwned = PlayerPrefs.GetInt(name + "_OWNED", 0) == 1;
            guns[name] = data;
        }
        return data;
    }
}
