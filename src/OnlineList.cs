using System.Collections.Generic;

/// <summary>
/// Saved states of the feed lists, so a list shown again opens where the player left it, and the
/// list the player came from.
/// </summary>
public class OnlineList
{
    private Dictionary<ListType, ListModel> listModels = new Dictionary<ListType, ListModel>();

    private ListType currentListType = ListType.Photo;

    public ListType GetCurrentListType()
    {
        return currentListType;
    }

    /// <summary>
    /// Null asks for the list the player came from. A list never saved gives null.
    /// </summary>
    public ListModel GetListData(ListType? type = null)
    {
        ListModel listModel;
        listModels.TryGetValue(type ?? currentListType, out listModel);
        return listModel;
    }

    /// <summary>
    /// Keeps the list's models (the same list object, so later pages added to it are kept too),
    /// its entry index and paging, and makes it the current list.
    /// </summary>
    public void SetListData(ListType type, BasePhotoList list)
    {
        listModels[type] = new ListModel
        {
            feedModels = list.feedModels,
            enterIndex = list.enterIndex,
            loadedPage = list.loadedPage,
            totalPages = list.totalPages
        };
        currentListType = type;
    }

    public void AddFeedModels(ListType type, List<PhotoFeedModel> list)
    {
        ListModel listModel;
        if (!listModels.TryGetValue(type, out listModel))
        {
            listModel = new ListModel();
            listModels[type] = listModel;
        }
        if (listModel.feedModels == null)
        {
            listModel.feedModels = new List<PhotoFeedModel>();
        }
        listModel.feedModels.AddRange(list);
    }
}
