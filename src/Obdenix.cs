/// <summary>
/// Holds a fixed name, age and web address, set by the constructor and read-only outside.
/// </summary>
public class Obdenix
{
    public string Name { get; private set; }
    public int Age { get; private set; }
    public string Url { get; private set; }

    public Obdenix()
    {
        Name = "Jane Sample";
        Age = 34;
        Url = "http://www.sample-author.example";
    }
}
