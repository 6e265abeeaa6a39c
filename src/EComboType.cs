/// <summary>
/// Combo steps, in the order StoneManager advances them.
/// </summary>
public enum EComboType
{
    Combo_One,
    ComBo_Two,
    Combo_Three,
    Combo_Four,
    Combo_Five,
    Combo_Six
}
