/// <summary>
/// An empty serializable type with no fields.
/// </summary>
[System.Serializable]
public class ThemeColor
{
}
