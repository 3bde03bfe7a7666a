/*
 * Runs the dialog shown after winning an online level. Show lifts the star sorting group above the
 * dialog canvas. Next lowers both sorting orders by one, then asks SceneNavigator for the next
 * battle, advancing the list's enterIndex and closing in its callback. Home and the back key close
 * the dialog and return to battle main, and Share shares the current level.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using DG.Tweening;

public class PhotoBattleWinContext: DialogContext
{

}

public class PhotoBattleWinDialog : Dialog<PhotoBattleWinContext>
{
    [SerializeField]
    private Button nextBtn;
    [SerializeField]
    private Button homeBtn;
    [SerializeField]
    private Button shareBtn;
    [SerializeField]
    private SortingGroup starGroup;
    private Canvas canvas;

    public static void ShowDialog()
    {
        DialogUtil.ShowDialogWithContext<PhotoBattleWinContext>("PhotoBattleWinDialog", new PhotoBattleWinContext());
    }
    void Start()
    {
        nextBtn.onClick.AddListener(OnNextClick);
        homeBtn.onClick.AddListener(OnHomeClick);
        shareBtn.onClick.AddListener(OnShareClick);
    }

    public override void Show()
    {
        base.Show();
        canvas = GetComponent<Canvas>();
        if(canvas)
        {
            // Places the star group one order above the canvas so it draws on top of the dialog.
            starGroup.sortingOrder = canvas.sortingOrder + 1;
        }
    }

    protected override bool HandleBackEvent()
    {
        OnHomeClick();
        return true;
    }

    private void OnDestroy()
    {
        nextBtn.onClick.RemoveAllListeners();
        homeBtn.onClick.RemoveAllListeners();
        shareBtn.onClick.RemoveAllListeners();
    }

    private void OnNextClick()
    {
        if(canvas)
        {
            // Both orders drop by one before navigating, keeping the star group one above the
            // canvas.
            canvas.sortingOrder -= 1;
        }
        starGroup.sortingOrder -= 1;

        SoundManager.ClickSound();

        SceneNavigator.GotoPhotoBattle(this, () =>
        {
            ListModel listModel = Singleton<OnlineGameManager>.Instance.GetListData();
            // enterIndex is advanced only when a list model exists.
            if (listModel != null)
                listModel.enterIndex++;
            
            Close();
        });
    }

    public void OnHomeClick()
    {
        Close();

        SoundManager.ClickSound();

        SceneNavigator.GotoBattleMain();
    }

    public void OnShareClick()
    {
        SoundManager.ClickSound();

        PlatformUtils.ShareLevel(SceneNavigator.feedModel.LevelID);
    }
}
