/// <summary>
/// Saved-list key PlayedHistory. Its request goes to ApiLevelList with
/// UserFav.Instance.GetPlayHistory(20), so neither loadedPage nor isForceRequest is sent. Results
/// reach the shared success and error handlers, and every cell's like count is drawn red.
/// </summary>
public class UserPlayHistoryList : BasePhotoList
{

    protected override void Start()
    {
        listModelType = ListType.PlayedHistory;
        base.Start();
    }

    protected override void RequestData(bool isForceRequest)
    {
        ApiLevelList listRequest = new ApiLevelList(this.gameObject);
        listRequest.OnError = this.OnFeedsError;
        listRequest.OnSuccess = this.OnFeedsSuccess;
        listRequest.OnCacheRestore = this.OnFeedsSuccess;
        listRequest.Request(UserFav.Instance.GetPlayHistory(20));
    }

    protected override int GetListType()
    {
        return (int)LevelType.LEVEL_TAPE_COMMON;
    }

    protected override void ElementInit(PhotoFeedCellContainer cellContainer, PhotoFeedModel levelCellInfo,int index)
    {
        base.ElementInit(cellContainer, levelCellInfo,index);
        cellContainer.Element.HighlightLike();
    }
}
