using System.Collections.Generic;

public static class Sorter
{
    static readonly System.Random random = new System.Random();

    //! Returns count elements of the list in random order, none taken twice
    public static List<T> GetRandomElements<T>(List<T> list, int count)
    {
        List<T> pool = new List<T>(list);
        List<T> result = new List<T>();
        for (int i = 0; i < count && pool.Count > 0; i++)
        {
            int index = random.Next(pool.Count);
            result.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return result;
    }
}
