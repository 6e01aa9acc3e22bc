/// <summary>
/// Numbers three items 1 to 3, the keys itemKey takes in the tests.
/// </summary>
public class GameConstants
{
    public enum ItemsAndPrice
    {
        Grenade = 1,
        BloodBox_M = 2,
        CoinBox_S = 3
    }
}
