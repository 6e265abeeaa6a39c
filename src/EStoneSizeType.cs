/// <summary>
/// Stone sizes in steps of one, smallest first: SizeType - 1 is the next size down.
/// </summary>
public enum EStoneSizeType
{
    E_Small = 0,    //小
    E_Center = 1,   //中
    E_Large = 2,    //大
    E_Huge = 3      //巨大
}
