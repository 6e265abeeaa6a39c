/// <summary>
/// Coin kinds; Coin.Start gives each its value.
/// </summary>
public enum ECoinType
{
    E_CoinType_A,
    E_CoinType_B,
    E_CoinType_C,
    E_CoinType_D,
    E_CoinType_E
}
