/// <summary>
/// One answer's text and whether it is the right one.
/// </summary>
[System.Serializable]
public class Option
{
    public string optionText;
    public bool isCorrect;
}
