/*
 * Serializable question text with an ID and its answer options.
 */
using System.Collections.Generic;

[System.Serializable]
public class LanguageQuestion
{
    public int ID;
    public string question;
    public List<Option> options = new List<Option>();
}
