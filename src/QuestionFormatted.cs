/*
 * Serializable question record holding its ID, theme number and per-language entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class QuestionFormatted
{
    public int questionID;
    public int theme;
    public List<LanguageQuestion> Language = new List<LanguageQuestion>();
}
