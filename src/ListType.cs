/// <summary>
/// Which feed list a saved list state belongs to. Type_Photo names the same list as Photo.
/// </summary>
public enum ListType
{
    Photo,
    Type_Photo = Photo,
    PlayedHistory,
    Post
}
