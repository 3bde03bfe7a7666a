/*
 * Drives a scrolling grid of photo-feed cells that loads pages on demand and fills only the rows
 * in view. Start either reuses a ListModel saved in OnlineGameManager or asks for the next page. A
 * request moves requestState from Requesting to Done in OnFeedsSuccess, or to Fail in
 * OnFeedsError; on success the page is appended and FillList runs. FillList makes one container
 * per model, then a deferred callback works out the visible rows, and AdjustCurrentCells moves
 * PhotoFeedCell objects between those containers and a reuse pool. Scroll events repeat the range
 * update and call PreloadNextPage once the visible cells near the end of the loaded models.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class BasePhotoList : MonoBehaviour
{
        /// <summary>
        /// Turned on when a fill or a finished request leaves zero models.
        /// </summary>
        [SerializeField]
    private GameObject nullHint;

    public Transform scrollContent;
    public PhotoFeedCellContainer containerPrefab;
    public PhotoFeedCell cellPrefab;
    public ScrollRect scrollRect;
    public GridLayoutGroup gridLayoutGroup;
    public Image loading;

    public Button retryBtn;


    /// <summary>
    /// One container per loaded model, with the same index as feedModels; this class only ever adds
    /// to it.
    /// </summary>
    private List<PhotoFeedCellContainer> cellContainers;
    /// <summary>
    /// Detached, inactive cells waiting to be handed to another container.
    /// </summary>
    private List<PhotoFeedCell> cellReusePool;

    /// <summary>
    /// Half-open range [minCellIndex, maxCellIndex) of model indexes whose containers currently
    /// hold a cell.
    /// </summary>
    private int minCellIndex;
    private int maxCellIndex;

    /// <summary>
    /// Visible rows as computed from the scroll offset; maxRowIndex is one past the last partly
    /// visible row.
    /// </summary>
    private int minRowIndex;
    private int maxRowIndex;

    private enum RequestState
    {
        None,
        Done,
        Requesting,
        Fail
    }

    /// <summary>
    /// Guards LoadData: while Requesting, further loads are ignored, and only the first answer in
    /// Requesting is applied.
    /// </summary>
    private RequestState requestState = RequestState.None;
    /// <summary>
    /// False until FillList runs and again after a refresh; while false, scroll events change
    /// nothing.
    /// </summary>
    private bool isFilled = false;
    
    
    private int listType=-1;

    public List<PhotoFeedModel> feedModels = null;
    public int enterIndex = 0;
    public int loadedPage = 0;
    public int totalPages = 0;
    

    protected ListType listModelType;
    protected abstract int GetListType();

    /// <summary>
    /// Stays true from Start until the first deferred fill callback, which uses it to jump once to
    /// enterIndex.
    /// </summary>
    bool isStart = false;
    /// <summary>
    /// The lists and listType must be set before DataInit, because DataInit may go straight into
    /// FillList or RequestData.
    /// </summary>
    protected virtual void Start()
    {
        isStart = true;
        loading.gameObject.SetActive(false);
        cellContainers = new List<PhotoFeedCellContainer>();
        cellReusePool = new List<PhotoFeedCell>();
        listType = GetListType();
        scrollRect.onValueChanged.AddListener(OnValueChanged);
        DataInit();
    }

    private void DataInit()
    {
        ListModel listModel = Singleton<OnlineGameManager>.Instance.GetListData(listModelType);
        
        if (listModel!=null)
        {
            feedModels = listModel.feedModels;
            enterIndex = listModel.enterIndex;
            loadedPage = listModel.totalPages;
            totalPages = listModel.totalPages;
            // Saved models are reused only when they are non-empty and enterIndex still points
            // inside them; otherwise paging restarts at page 1.
            if( feedModels!=null && feedModels.Count>0 && enterIndex < feedModels.Count)
            {
                FillList();
            }
            else
            {
                feedModels = new List<PhotoFeedModel>();
                loadedPage = 0;
                LoadData();
            }
        }
        else
        {
            LoadData();
        }
    }



    public virtual void RefreshData()
    {
        LoadData();
    }

    /// <summary>
    /// Does nothing while the object is inactive; in state None it also does nothing.
    /// </summary>
    public virtual void CheckLoad()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        switch (requestState)
        {
            case RequestState.Done:
                if(feedModels.Count==0){
                    nullHint.gameObject.SetActive(true);
                }
                break;
            case RequestState.Requesting:
                // Resetting to Done lets LoadData get past its Requesting guard, so the request is
                // sent again.
                requestState = RequestState.Done;
                LoadData();
                break;
            case RequestState.Fail:
                retryBtn.gameObject.SetActive(true);
                break;
        }
    }

    protected void LoadData()
    {
        LoadData(false);
    }
    /// <summary>
    /// Shows the spinner and hides the retry button before the request, so only one of the two is
    /// visible while it runs.
    /// </summary>
    protected void LoadData(bool isForceRequest)
    {
        if (requestState == RequestState.Requesting)
        {
            return;
        }
        requestState = RequestState.Requesting;

        loading.gameObject.SetActive(true);
        retryBtn.gameObject.SetActive(false);

        RequestData(isForceRequest);
    }

    protected virtual void RequestData(bool isForceRequest)
    {
        ApiLevelFeed feedRequest = new ApiLevelFeed(this.gameObject);
        feedRequest.OnError = OnFeedsError;
        feedRequest.OnSuccess = OnFeedsSuccess;
        feedRequest.OnCacheRestore = OnFeedsSuccess;
        // Pages are 1-based (loadedPage 0 asks for page 1). Once every page is loaded the value is
        // clamped, so loadedPage 5 with totalPages 5 asks for page 5 again; while totalPages is 0
        // there is no clamp.
        loadedPage = (loadedPage >=totalPages && totalPages!=0)? (totalPages-1):loadedPage;
        feedRequest.Request(listType, loadedPage + 1, isForceRequest);
    }

    /// <summary>
    /// Cache restore and network success both land here; only the first answer to a request is
    /// used, so a page is appended once.
    /// </summary>
    protected virtual void OnFeedsSuccess(string data)
    {
        if (requestState == RequestState.Done)
        {
            return;
        }
        requestState = RequestState.Done;
        loading.gameObject.SetActive(false);

        var list = ApiLevelFeed.ParseResponse(data);

        // An empty or null list takes the parsed list itself, without copying; later pages are
        // appended to it.
        if (feedModels == null || feedModels.Count == 0)
        {
            feedModels = list.PhotoFeedModels;
        }
        else
        {
            feedModels.AddRange(list.PhotoFeedModels);
        }

        // The page count comes from each response, so a later response can change how far
        // PreloadNextPage goes.
        loadedPage ++;
        totalPages = list.PagesCount;

        FillList();
    }

    protected virtual void OnFeedsError(string error)
    {
        requestState = RequestState.Fail;
        loading.gameObject.SetActive(false);
        retryBtn.gameObject.SetActive(true);
    }

    protected virtual void FillList()
    {
        isFilled = true;
        scrollContent.gameObject.SetActive(true);
        int itemCount = feedModels.Count;
        
        if (itemCount==0)
        {
            nullHint.gameObject.SetActive(true);
        }

        int cellContainerCount = cellContainers.Count;
        // Adds only the missing containers: with 12 existing containers and 30 models it makes 18,
        // and with enough containers it makes none.
        for (int i = 0; i < itemCount - cellContainerCount; i++)
        {
            var cellContainer = Instantiate(containerPrefab, scrollContent);
            cellContainer.transform.SetParent(scrollContent);
            cellContainers.Add(cellContainer);
        }

        // The visible range and cell binding run in a scheduled callback tied to this object, not
        // in FillList itself.
        Timer.Schedule(0.01f, delegate
        {
            if (isStart)
            {
                isStart = false;
                // Scrolls down by enterIndex rows: with a cell height of 300, spacing 20 and
                // enterIndex 4, y becomes 1280.
                scrollRect.content.anchoredPosition = (Vector2.up *
                                                      (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y) *
                                                      enterIndex);
            }
            CalculateVisibleRowRange();
            AdjustCurrentCells();
        }, this);
    }

    public void OnRefreshClick()
    {
        // The content is hidden and isFilled is cleared, so scroll events from the tween below
        // leave the cells alone until the forced reload fills the list again.
        scrollContent.gameObject.SetActive(false);
        feedModels?.Clear();
        isFilled = false;
        loadedPage = 0;
        totalPages = 0;
        // Returns the bound cells to the pool; zeroing the range afterwards makes the next
        // AdjustCurrentCells treat every visible index as new.
        for (var i = minCellIndex; i < maxCellIndex; i++)
        {
            RecycleCell(i);
        }
        minCellIndex = 0;
        maxCellIndex = 0;
        scrollRect.content.DOAnchorPos(Vector2.zero, 0.5f);
        LoadData(true);
        PlatformUtils.ReportEvent("online","home", "refresh");
    }


    protected virtual void OnDestroy()
    {
        scrollRect.onValueChanged.RemoveAllListeners();
    }

    private void OnCellClicked(PhotoFeedModel feedModel)
    {
        // enterIndex is saved so a later DataInit can reopen the list at this item.
        enterIndex = feedModels.IndexOf(feedModel);
        Singleton<OnlineGameManager>.Instance.SetOnlineType(OnlineType.CommonLevle);
        // The first callback stores this list in OnlineGameManager under listModelType, the same
        // key DataInit reads back with GetListData.
        SceneNavigator.GotoPhotoBattle(feedModels,feedModel,this,()=>{
            Singleton<OnlineGameManager>.Instance.SetListData(listModelType, this);
        },()=>{
            SearchFailureDialog.ShowDialog();
        });
    }
    
    public void OnValueChanged(Vector2 value)
    {
        if (!isFilled)
        {
            return;
        }
        CalculateVisibleRowRange();
        AdjustCurrentCells();
        PreloadNextPage();
    }

    private void AdjustCurrentCells()
    {
        // Turns rows into cells: with 3 columns and rows 2 to 5, the new range is [6, 15), with
        // the end capped at the model count.
        var newMinCellIndex = (minRowIndex) * GetCellColumnCount();
        var newMaxCellIndex = (maxRowIndex) * GetCellColumnCount();

        newMinCellIndex = Mathf.Max(newMinCellIndex, 0);
        newMaxCellIndex = Mathf.Min(newMaxCellIndex, feedModels.Count);

        // An unchanged range skips all work, so small scrolls inside one row cost nothing.
        if (newMinCellIndex == minCellIndex && newMaxCellIndex == maxCellIndex)
        {
            return;
        }

        // Frees cells that left above. From [3, 12) to [6, 15) this recycles 3, 4 and 5, and the
        // loop below runs from max(15, 3) = 15 to 12, so it frees nothing.
        for (var i = minCellIndex; i < newMinCellIndex && i < maxCellIndex; i++)
        {
            RecycleCell(i);
        }

        for (var i = Mathf.Max(newMaxCellIndex, minCellIndex); i < maxCellIndex; i++)
        {
            RecycleCell(i);
        }
        
        // Each index in the new range is initialised again, but only indexes outside the old range
        // get a cell (12, 13 and 14 in the example above). The loop stops at the container count,
        // since FillList may not have created the containers yet.
        for (var i = newMinCellIndex; i < cellContainers.Count && i < newMaxCellIndex; i++)
        {
            var cellContainer = cellContainers[i];
            if (i < minCellIndex || i >= maxCellIndex)
            {
                cellContainer.Element = GetCellElement(i);
            }
            var feedModel = feedModels[i];
            ElementInit(cellContainer, feedModel,i);
        }

        minCellIndex = newMinCellIndex;
        maxCellIndex = newMaxCellIndex;
    }

    private void PreloadNextPage()
    {
        // Loads when more pages remain and the range ends within the last two models: with 30
        // models, a maxCellIndex of 28 is past 27 and triggers it. LoadData's guard stops repeats
        // while a page is loading.
        if (loadedPage < totalPages && maxCellIndex > feedModels.Count - 3)
        {
            LoadData();
        }
    }

    protected virtual void ElementInit(PhotoFeedCellContainer cellContainer, PhotoFeedModel levelCellInfo,int index)
    {
        cellContainer.Element.SetFeedModel(levelCellInfo);
        cellContainer.Element.SetCellClickListener(OnCellClicked);
        cellContainer.Element.SetIsHot(false);
    }

    private void CalculateVisibleRowRange()
    {
        var viewHeight = scrollRect.viewport.rect.height;


        var offsetY = scrollRect.content.anchoredPosition.y;

        // Height 1000, offset 700 and row height 320 give minRowIndex (int)(700/320) = 2 and
        // maxRowIndex (int)(1700/320) + 1 = 6.
        minRowIndex = (int)(offsetY / GetCellHeight());
        maxRowIndex = (int)((offsetY + viewHeight) / GetCellHeight()) + 1;
    }

    private int GetCellColumnCount()
    {
        return gridLayoutGroup.constraintCount;
    }

    private float GetCellHeight()
    {
        return gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y;
    }

    private void ScrollToCell(int index)
    {
        var newPosition = scrollRect.content.anchoredPosition;
        // Puts the row before index at the top, clamped at 0: index 3 with a row height of 320
        // gives 640, and index 0 or 1 gives 0.
        newPosition.y = Mathf.Max(0, (index - 1) * GetCellHeight());
        scrollRect.content.anchoredPosition = newPosition;
    }

    private PhotoFeedCell GetCellElement(int cellIndex)
    {
        var cellContainer = cellContainers[cellIndex];

        // Takes the most recently pooled cell and moves it under the container at its origin; only
        // when the pool is empty is a new one instantiated.
        if (cellReusePool.Count > 0)
        {
            var cellElement = cellReusePool[cellReusePool.Count - 1];
            cellReusePool.RemoveAt(cellReusePool.Count - 1);

            cellElement.transform.SetParent(cellContainer.transform);
            cellElement.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            return cellElement;
        }

        return Instantiate<PhotoFeedCell>(cellPrefab, cellContainer.transform);
    }

    private void RecycleCell(int cellIndex)
    {
        // Indexes with no container yet are ignored. Clearing Element through its setter detaches
        // the cell and makes it inactive before it sits in the pool.
        if (cellIndex >= cellContainers.Count)
        {
            return;
        }

        var cellContainer = cellContainers[cellIndex];
        if (null != cellContainer.Element)
        {
            cellReusePool.Add(cellContainer.Element);
            cellContainer.Element = null;
        }
    }
}
