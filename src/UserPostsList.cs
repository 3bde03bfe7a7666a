/// <summary>
/// Saved-list key Post, paging the LEVEL_TAPE_USER_CREATED feed and drawing every cell's like count
/// in red.
/// </summary>
public class UserPostsList : BasePhotoList
{

    protected override void Start()
    {
        listModelType = ListType.Post;
        base.Start();
    }

    protected override int GetListType()
    {
        return (int)LevelType.LEVEL_TAPE_USER_CREATED;
    }

    protected override void ElementInit(PhotoFeedCellContainer cellContainer, PhotoFeedModel levelCellInfo,int index)
    {
        base.ElementInit(cellContainer, levelCellInfo,index);
        cellContainer.Element.HighlightLike();
    }
}
