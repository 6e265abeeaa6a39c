/// <summary>
/// Page of the upgrade guide. Only used as a field type; no page is named by the code.
/// </summary>
public enum EGuidePanel_Page
{
}
