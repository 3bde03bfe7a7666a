/// <summary>
/// A player shown in a match: id, name and avatar picture URL.
/// </summary>
public class Competitor
{
    public string ID { get; set; }
    public string Name { get; set; }
    public string Avatar { get; set; }
}
