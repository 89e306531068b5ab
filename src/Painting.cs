/// <summary>
/// One painting of the collection. The trackable name is its image target's name in Vuforia.
/// </summary>
[System.Serializable]
public class Painting
{
    public string trackableName;
    public string title;
    public string year;
    public string medium;
    public float width;
    public float height;
    public string collection;

    public override string ToString()
    {
        return trackableName;
    }
}
