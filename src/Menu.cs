public class Menu
{
    public static Menu INSTANCE = new Menu();

    public BottomBar mBottomBar = new BottomBar();

    public class BottomBar
    {
        public ArsenalWeapon bArsenalWeapon = new ArsenalWeapon();
        public WeaponTypeBar bWeaponTypeBar = new WeaponTypeBar();
    }

    /// <summary>
    /// The arsenal's equip button for the gun in view.
    /// </summary>
    public class ArsenalWeapon
    {
        public bool canEquip;

        public void ResetEquip()
        {
            canEquip = ProfileGunData.GetGunData(AdVedioCallBack.Instance.gunName).isOwned;
        }
    }

    /// <summary>
    /// The weapon bar's owned mark for the gun in view.
    /// </summary>
    public class WeaponTypeBar
    {
        public bool markedOwned;

        public void ResetOwn()
        {
            markedOwned = ProfileGunData.GetGunData(AdVedioCallBack.Instance.gunName).isOwned;
        }
    }
}
