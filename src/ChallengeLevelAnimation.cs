/*
 * Plays a randomly chosen transition that moves two new panels into place. A single lazily created
 * instance picks one of two tweens for the outgoing rects. The up and down rects slide to the
 * anchored origin alongside it, and then onCompleted runs.
 */
using UnityEngine;
using System.Linq;
using System;
using DG.Tweening;

//炫耀动画
public class ChallengeLevelAnimation
{
	static ChallengeLevelAnimation ani = null;
	public ChallengeLevelAnimation() {}

	/// <summary>
	/// Filled on first use by AnimationInit, and indexed at random by ShowNextLevelAni.
	/// </summary>
	private Func<RectTransform, RectTransform, RectTransform, RectTransform, Sequence>[] funcs;

	float duration = 0.5f;

	public static void ShowAnimation(RectTransform old1, RectTransform old2, RectTransform upRect, RectTransform downRect, Action onCompleted)
	{
		if(ani == null)
		{
			ani = new ChallengeLevelAnimation();
		}
		ani.ShowNextLevelAni(old1, old2, upRect, downRect, onCompleted);
	}

	/// <summary>
	/// Here x is -1, 0 or 1 and y is 0 or 1. The method re-rolls when both are 0, so the result is
	/// always offset by at least one width or height. For example, x=-1 and y=1 gives a position
	/// one width left and one height up.
	/// </summary>
	public static Vector2 GetAnchoredPosition(RectTransform rect)
	{
		int x = UnityEngine.Random.Range(-1,2);
		int y = UnityEngine.Random.Range(0,2);
		
		if(x == y && x == 0)
			return GetAnchoredPosition(rect);
			
		return new Vector2(rect.anchoredPosition.x + rect.sizeDelta.x * x, rect.anchoredPosition.y + rect.sizeDelta.y * y); 
	}

	void ShowNextLevelAni(RectTransform old1, RectTransform old2, RectTransform upRect, RectTransform downRect, Action onCompleted)
	{
		
		// This must run before funcs is indexed on the next line.
		AnimationInit();
		
		(funcs[UnityEngine.Random.Range(0,funcs.Length)](old1, old2, upRect, downRect))
		.Join
		(
			upRect.DOAnchorPos(Vector2.zero, duration)
					.SetEase(Ease.OutCubic,1f)
					.SetEase(Ease.InBack)
		)
		.Join
		(
			downRect.DOAnchorPos(Vector2.zero, duration)
					.SetEase(Ease.OutCubic,1f)
					.SetEase(Ease.InBack)
		)
		.OnComplete(()=>
		{
			// onCompleted is called directly, so callers must pass a non-null action.
			onCompleted();
		});
	}

	/// <summary>
	/// Sends each old rect to the mirror of the new rect's start position. If upRect starts at
	/// (0,500), old1 moves to (0,-500).
	/// </summary>
	Sequence RandomTween1(RectTransform old1, RectTransform old2, RectTransform upRect, RectTransform downRect)
	{
		return DOTween.Sequence()
						.Append(old1.DOAnchorPos(-upRect.anchoredPosition, duration).SetEase(Ease.OutCubic,1f).SetEase(Ease.InBack))
						.Join(old2.DOAnchorPos(-downRect.anchoredPosition,duration).SetEase(Ease.OutCubic,1f).SetEase(Ease.InBack));
	}

	/// <summary>
	/// Shrinks both old rects to 80% size instead of moving them.
	/// </summary>
	Sequence RandomTween2(RectTransform old1, RectTransform old2, RectTransform upRect, RectTransform downRect)
	{
		return DOTween.Sequence()
						.Append(old1.DOScale(Vector3.one * 0.8f,duration).SetEase(Ease.InBack))
						.Join(old2.DOScale(Vector3.one * 0.8f,duration).SetEase(Ease.InBack));
	}

	void AnimationInit()
	{
		if(funcs == null)
		{
			funcs = new Func<RectTransform, RectTransform, RectTransform, RectTransform, Sequence>[]
			{
				RandomTween1,
				RandomTween2
			};
		}
	}
}
