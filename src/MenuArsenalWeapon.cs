using System.Collections.Generic;

public class MenuArsenalWeapon
{
    public static MenuArsenalWeapon instance = new MenuArsenalWeapon();

    public WeaponInfos weaponInfos = new WeaponInfos();

    public class WeaponInfos
    {
        /// <summary>
        /// The cash and gold price that the arsenal lists for each gun.
        /// </summary>
        public readonly Dictionary<string, int[]> prices = new Dictionary<string, int[]>();

        public void SetPrice(string name, int cash, int gold)
        {
            prices[name] = new[] { cash, gold };
        }
    }
}
