/*
 * Builds a grid of overlapping decoy tiles with one answer tile hidden among them, then judges the
 * player's single tap. Awake loads the sprites and subscribes to the fail event. Start sizes the
 * grid, picks the answer index and spawns the tiles. A deferred callback then freezes the layout,
 * applies the queued row shifts and moves the answer hit target onto the answer tile. The first
 * tap ends the round: a hit near the answer raises the match event. Any other tap marks the spot
 * and raises the fail event, whose handler flashes the answer tile and then raises the timeout
 * event.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChallengeInitItems : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private float scaleValue = 1f;         //Picture Zoom in and out
    [SerializeField] private Image backGround;
    [SerializeField] private Transform content;
    [SerializeField, Space(30)]  public Image correctMarkPrefab;
    [SerializeField] public Image wrongMarkPrefab;
    [SerializeField] public RectTransform answer;
    public Sprite option_answer;

    /// <summary>
    /// This is the fraction of each tile's height hidden under the row above, so rows advance by
    /// only 1 - coverSize of a tile height.
    /// </summary>
    [SerializeField]
    private float coverSize = 0.3f;    //The ratio between the coverage area and the height size
    private float minScale = 0.25f;
    private const float maxSize = 300;

    private GridLayoutGroup layout;
    private RectTransform rect;

    private Sprite option_other;
    private Image answerImage;
    private Action rowShiftAction;
    private bool isEnding = false;

    private Vector2 size;

    private void Awake()
    {
        LoadSprites();

        GameEvents.ChallengeFailEvent.AddListener(ShowResult);
    }

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        GameEvents.ChallengeFailEvent.RemoveListener(ShowResult);
    }

    private void Init()
    {
        layout = content.GetComponent<GridLayoutGroup>();
        rect = content.GetComponent<RectTransform>();

        // The cell size comes from the decoy sprite's aspect ratio, fitted into a 300-unit box and
        // then multiplied by the difficulty scale.
        size = GetOptionSize(option_other.bounds.size) * scaleValue;

        layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;

        layout.cellSize = size;
        // Negative x spacing makes neighbouring tiles overlap by a fifth of their width.
        layout.spacing = Vector2.left * size.x * 0.2f; //Layout left spacing
     
        // Example: content width 1000 and tile width 300 give a step of 300 - 60 = 240. Then 1000
        // / 240 = 4.17, which rounds up to 5, and adding 1 gives 6 columns, so the grid overfills
        // the width.
        float columnCount = (rect.sizeDelta.x / (size.x - Mathf.Abs(layout.spacing.x)));
        int column = FloatToInt(columnCount) + 1;
        layout.constraintCount = column;    


        // Example: content height 1500, tile height 300 and coverSize 0.3 give 1500 / 210 = 7.14,
        // which rounds up to 8 rows.
        int row = FloatToInt(rect.sizeDelta.y / (size.y * (1.0f - coverSize)));

        int itemCount = column * row;

        int correctKey = GetKey(column, row, itemCount);
              
        LoadChallengeItem(itemCount, column, size, correctKey);
         
        // The callback disables the layout group before shifting rows, so the group does not
        // reposition the cells over the manual offsets.
        Timer.Schedule(0f, () =>
        {
            layout.enabled = false;
            if (rowShiftAction != null)
            {
                rowShiftAction();
            }         
            //反馈精确大小
            if (answerImage != null)
            {
                // The hit target follows the answer tile only after the row shifts, so this must
                // run after rowShiftAction.
                answer.transform.position = answerImage.transform.position;
                // The answer tile is resized to its own sprite's aspect ratio, which can differ
                // from the decoy cell size.
                answerImage.rectTransform.sizeDelta = GetOptionSize(option_answer.bounds.size) * scaleValue;
            }
        }, this);
    }
    int FloatToInt(float value)
    {
        // For positive input this acts as a ceiling: 4.17 gives 41.7 % 10 = 1.7 > 0, so the result
        // is 5; 4.0 gives 0, so the result stays 4.
        return (value * 10 % 10) > 0 ? (int)value + 1 : (int)value;
    }
    int GetKey(int column, int row, int count)
    {
        do
        {
            // The key is drawn from [column, count - column), which keeps the answer off the first
            // and last rows. The remainder test rejects keys near the sides. Example: with 6
            // columns and 48 items, key 14 (mod 2) passes and key 13 (mod 1) is redrawn.
            // LoadChallengeItem places the answer at index key - 1.
            int key = new System.Random().Next(column, count - column);

            int mod = key % column;   //Take the remainder of the number of columns
               
            if (mod <= 1 || mod >= column - (column <= 7 ? 1 : 2))     //Skip keys too close to the left or right edge
            {
                continue;
            }

            return key;

        } while (true);

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The first tap, or the fail event, sets isEnding; after that, taps are ignored.
        if (isEnding)
        {
            return;
        }

        isEnding = true;

        Vector2 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);

        MatchResult matchResult = MatchAnswer(worldPos);

        if (matchResult == MatchResult.Correct)
        {
            GameEvents.ClickMatchedEvent.Invoke(0);
        }
        else if (matchResult == MatchResult.Wrong)
        {
            Image wrongMark = Instantiate(wrongMarkPrefab, transform);
            wrongMark.transform.position = worldPos; 
            //答错
            // The fail event runs ShowResult.
            GameEvents.ChallengeFailEvent.Invoke();
        }

    }

    private MatchResult MatchAnswer(Vector2 position)
    {
        // A tap counts as correct only within 1.5 world units of the answer target, which Init
        // moved onto the answer tile.
        MatchResult matchedResult = MatchResult.Wrong;

        //Determine the correct area
        if (Vector2.Distance(position, answer.position) < 1.5f)
        {
            Image correctMark = Instantiate(correctMarkPrefab, transform);
            correctMark.transform.position = answer.position;

            // The mark scales to the larger of the tile width and its uncovered height, relative
            // to the mark's own width, plus scaleValue. Example: a 300×300 tile with coverSize 0.3
            // gives 300.
            float maxScale = Mathf.Max(size.x, size.y * (1.0f - coverSize));
            correctMark.transform.localScale = Vector3.one * (maxScale / correctMark.rectTransform.sizeDelta.x + (1 * scaleValue));


            //当答对时，如果没有点击在正确的地方。则移动Mark至正确的位置

            matchedResult = MatchResult.Correct;
        }

        return matchedResult;
    }

    private void LoadSprites()
    {
        Sprite bg;
        // Awake fills both sprites. SetAnswer called after Awake but before Start still changes
        // what Init uses.
        Singleton<ChallengeAssetManager>.Instance.GetSprite(out bg, out option_answer, out option_other);

        backGround.sprite = bg;

        backGround.color = Singleton<ChallengeAssetManager>.Instance.GetBgColor();
    }

    private void LoadChallengeItem(int count, int column, Vector2 size, int key)
    {
        for (int i = 0; i < count; i++)
        {
            Image optionImage = Singleton<ChallengeAssetManager>.Instance.SpawnItems(content);

            // Each tile is randomly mirrored horizontally as extra visual noise.
            var x = UnityEngine.Random.Range(0, 2) != 0 ? 1 : -1;

            optionImage.transform.localScale = new Vector3(x, 1, 1); //增加模糊干扰 “+1” 

            // The first row keeps its layout position. Each later row is lifted by coverSize of a
            // tile height per row index, and odd rows also move left by half a tile width.
            // Example: with 300×300 tiles and 6 columns, i = 13 is row 2, gets no x offset and is
            // lifted 180.
            if (i >= column)
            {
                int curRow = i / column; //当前行数

                int offset = ((i / column) % 2) != 0 ? (int)(size.x / 2) : 0;

                // Each closure captures its own tile, row and offset. It runs only when Init's
                // deferred callback invokes rowShiftAction.
                rowShiftAction += () => optionImage.rectTransform.anchoredPosition = new Vector2(optionImage.rectTransform.anchoredPosition.x - offset,
                      optionImage.rectTransform.anchoredPosition.y + size.y * coverSize * curRow);
            }

            // The key is one-based, so the answer is the tile at index key - 1.
            if (key == i + 1)
            {
                optionImage.sprite = option_answer;
                answerImage = optionImage;
            }
            else
            {
                optionImage.sprite = option_other;
            }

        }
    }

    public void SetAnswer(Sprite optionAnswer, Sprite optionOther)
    {
        option_answer = optionAnswer;
        option_other = optionOther;
    }

    public void SetDifficulty(float scale)
    {
        scaleValue = scale;
        // Scales below 0.25 are clamped up. The value only affects layout if it is set before
        // Start runs Init.
        scaleValue = scaleValue < minScale ? minScale : scaleValue;
    }

    private void ShowResult()
    {
        // Setting isEnding blocks further taps. The answer flashes from red to white three times
        // after a half-second delay, then the timeout event is raised.
        isEnding = true;

        answerImage.color = Color.red;
        answerImage.DOColor(Color.white, 0.8f).SetLoops(3, LoopType.Yoyo).SetDelay(0.5f).OnComplete(()=> GameEvents.ChallengeTimeOutEvent.Invoke());
    }

    /// <summary>
    /// Fits a sprite's aspect ratio into a 300-unit box: a 2:1 sprite gives 300×150, a 1:2 sprite
    /// gives 150×300, and a near-square sprite gives 300×300.
    /// </summary>
    private Vector2 GetOptionSize(Vector2 size)
    {
        //定宽
        if (Mathf.Abs(size.x - size.y) < 0.1f)  //Square
        {
            size = new Vector2(maxSize, maxSize);
        }
        else if (size.x > size.y)
        {
            size = new Vector2(maxSize, maxSize / (size.x / size.y));
        }
        else
        {
            size = new Vector2(((size.x / size.y) * maxSize), maxSize);
        }

        return size;
    }
}
