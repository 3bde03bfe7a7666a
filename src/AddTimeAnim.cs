/*
 * Shows a "+Ns" bonus-time popup under a parent. Show instantiates the prefab and plays it. The
 * popup slides down 300 units in 1s and then fades out in 1s, after which it is destroyed and the
 * optional callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

//增加时间的动画
public class AddTimeAnim : MonoBehaviour {
	
	[SerializeField]	//钟
	Image clock;

	[SerializeField]	//增加的时间
	Text addTimeText;

	public static AddTimeAnim Show(Transform parent,float extraTime, Action onComplete)
	{
		GameObject pb = Resources.Load <GameObject>("Prefabs/AddTime");
		pb = GameObject.Instantiate(pb,parent);
		AddTimeAnim anim = pb.GetComponent<AddTimeAnim>();
		anim.Play(extraTime,onComplete);
		return anim;
	}
	
	//动画
	void Play(float extraTime, Action onComplete)
	{
		// An extraTime of 5 shows "+5s".
		addTimeText.text = string.Format("+{0}s",extraTime);
		CustomUtil.SetGroupAlpha(gameObject,1f);
		RectTransform rt = GetComponent<RectTransform>();
		float y0 = rt.anchoredPosition.y;
		rt.anchoredPosition = new Vector2(rt.anchoredPosition.x,y0);
		DOTween.Sequence().Append
		(
			rt.DOAnchorPosY(y0-300,1)
		)
		.Append(CustomUtil.DoGroupFade(gameObject,0f,1))
		.OnComplete(()=> 
		{
			Destroy(gameObject);
			if(onComplete != null)
			{
				onComplete();
			}
		});
	}
	
	/// <summary>
	/// Can be called on the instance returned by Show to move and scale the popup in world space.
	/// </summary>
	public void ShowInit(Vector3 pos, float scale)
	{
		transform.position = pos;
		transform.localScale = Vector3.one * scale;
	}
}
