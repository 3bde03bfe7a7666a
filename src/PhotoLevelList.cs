/// <summary>
/// Saved-list key Photo, paging the LEVEL_TAPE_COMMON feed; it tags items 0 to 9 as hot and reloads
/// through RefreshData when the retry button is clicked.
/// </summary>
public class PhotoLevelList : BasePhotoList
{

    protected override void Start()
    {
        listModelType=ListType.Photo;
        base.Start();
        retryBtn.onClick.AddListener(()=>{
            RefreshData();
        });
    }

    protected override int GetListType()
    {
        return (int)LevelType.LEVEL_TAPE_COMMON;
    }

    protected override void ElementInit(PhotoFeedCellContainer cellContainer, PhotoFeedModel levelCellInfo,int index)
    {
        base.ElementInit(cellContainer, levelCellInfo,index);
        cellContainer.Element.SetIsHot(index<10);
    }
}
