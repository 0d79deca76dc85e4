/// <summary>
/// Serializable question record: an ID, a theme number, and the question with four options in each
/// of six languages, one string field per language and slot rather than a collection.
/// </summary>
[System.Serializable]
public class Question
{
    public int questionID;
    public int theme;
    public string questionspanish, option1spanish, option2spanish, option3spanish, option4spanish;
    public string questionenglish, option1english, option2english, option3english, option4english;
    public string questionfrench, option1french, option2french, option3french, option4french;
    public string questionitalian, option1italian, option2italian, option3italian, option4italian;
    public string questionportuguese, option1portuguese, option2portuguese, option3portuguese, option4portuguese;
    public string questiongerman, option1german, option2german, option3german, option4german;
}
