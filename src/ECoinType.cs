/// <summary>
/// Coin kinds, from the cheapest (A, worth 1) to the most valuable (E, worth 8).
/// </summary>
public enum ECoinType
{
    E_CoinType_A,   //1
    E_CoinType_B,   //2
    E_CoinType_C,   //3
    E_CoinType_D,   //5
    E_CoinType_E    //8
}
