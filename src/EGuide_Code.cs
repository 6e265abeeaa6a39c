/// <summary>
/// First-time guides: one for each of levels 1 to 4, and the closing one at level 5.
/// </summary>
public enum EGuide_Code
{
    One_Start,
    Two_Start,
    Three_Start,
    Four_Start,
    Five_End
}
