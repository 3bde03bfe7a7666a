/*
 * Shows a "-Ns" penalty label using UserStrategy.GetPunishTime. The clock, clock point and text
 * fade out over 1s while the object rises 150 units, and then it destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//减少时间的动画
public class HintReduceTimerAnim : MonoBehaviour {
	
	[SerializeField]	//钟
	Image clock;

	[SerializeField]	//钟点
	Image clockPoint;

	[SerializeField]	//减少的时间
	Text reduceText;
	
	void Start ()
	{
		reduceText.text = string.Format("-{0}s",UserStrategy.GetPunishTime()); 
		clock.DOFade(0,1);
		clockPoint.DOFade(0,1);
		reduceText.DOFade(0,1);
		Sequence seq = DOTween.Sequence();
		RectTransform rt = GetComponent<RectTransform>();
		float y0 = rt.anchoredPosition.y; 
		seq.Append(rt.DOAnchorPosY(y0+150,1))
			.OnComplete(()=> Destroy(gameObject));
	}
}
