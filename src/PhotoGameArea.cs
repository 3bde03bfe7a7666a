/*
 * Runs the two-picture play area: it binds textures and generated answers to an upper and a lower
 * picture area, points a hint at the first unmatched answer, and replaces both areas with fresh
 * instances when a new level starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PhotoGameArea : GameArea
{
    [SerializeField]
    private PhotoPictureArea upPicArea;
    [SerializeField]
    private PhotoPictureArea downPicArea;

    [SerializeField]
    private PhotoPictureArea picAreaPrefab;

    private PictureAnswer[] upAnswers;
    private PictureAnswer[] downAnswers;
    /// <summary>
    /// Must run before ShowHint, which reads upAnswers and downAnswers. A null config returns early
    /// and leaves the areas and answers as they were.
    /// </summary>
    public void SetBattleMatch(LevelResConfig levelConfig)
    {
        if (levelConfig== null)
        {
            return;
        }
        upArea = upPicArea;
        downArea = downPicArea;

        upAnswers = levelConfig.GenerateAnswers(0);
        downAnswers = levelConfig.GenerateAnswers(1);
        upPicArea.SetPicture(levelConfig.Textures[0], upAnswers);
        downPicArea.SetPicture(levelConfig.Textures[1], downAnswers);
    }

    /// <summary>
    /// Scans upAnswers in order; count becomes the 1-based position of the first unmatched answer.
    /// If answers 0 and 1 are matched and 2 is not, count is 3 and correctIndex is 2. When all are
    /// matched it returns null.
    /// </summary>
    public override AnswerPosition ShowHint()
    {
        PictureAnswer nonMatchedAnswer = null;
        int count = 0;
        foreach (var answer in upAnswers)
        {
            count++;
            if (!answer.Matched)
            {
                nonMatchedAnswer = answer;
                break;
            }
        }
        if (nonMatchedAnswer == null)
        {
            return null;
        }
        var correctIndex = count-1;


        // Both areas zoom to the upper answer's position. A random 0 or 1 then chooses the area
        // that shows the hint, using the same index in its own answer list.
        var upZoomPos = upArea.ZoomIn(nonMatchedAnswer.Position);
        var downZoomPos = downArea.ZoomIn(nonMatchedAnswer.Position);

        Vector3 zoomPos;
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            upArea.ShowHint(upAnswers[correctIndex].Position);
            zoomPos = upZoomPos;
        }
        else
        {
            downArea.ShowHint(downAnswers[correctIndex].Position);
            zoomPos = downZoomPos;
        }
        return new AnswerPosition(zoomPos, count);
    }

    public  void NextLevel(LevelResConfig levelConfig, Action callback)
    {

        var oldRt1 = upPicArea.GetComponent<RectTransform>();
        var oldRt2 = downPicArea.GetComponent<RectTransform>();

        // The objects from each area's GetCorrects are destroyed before the areas are replaced.
        DestroyCorrect(upPicArea.GetCorrects());
        DestroyCorrect(downPicArea.GetCorrects());

        upPicArea = Instantiate(picAreaPrefab, upPicArea.transform.parent);
        downPicArea = Instantiate(picAreaPrefab, downPicArea.transform.parent);

        var rt1 = upPicArea.GetComponent<RectTransform>();
        var rt2 = downPicArea.GetComponent<RectTransform>();

        rt1.anchoredPosition = ChallengeLevelAnimation.GetAnchoredPosition(rt1);
        // The lower area starts at the mirror image of the upper one's start position.
        rt2.anchoredPosition = -rt1.anchoredPosition;

        SetBattleMatch(levelConfig);

        // Appending adds to this local delegate only: the caller's callback runs first, then the
        // old areas are destroyed. When callback is null, only the destroy runs.
        callback += () =>
        {
            Destroy(oldRt1.gameObject);
            Destroy(oldRt2.gameObject);
        };
        ChallengeLevelAnimation.ShowAnimation(oldRt1, oldRt2, rt1, rt2, callback);
    }



    private void DestroyCorrect(List<GameObject> objs)
    {
        objs.ForEach(p =>
        {
            Destroy(p.gameObject);
        });
    }
}
