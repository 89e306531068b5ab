/// <summary>
/// Header buttons shared by the pages that list them.
/// </summary>
public enum ButtonType
{
    Back
}
