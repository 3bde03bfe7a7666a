/*
 * Unfolds vertically over 0.25s, starts collapsing 3s after Start, and destroys itself once flat.
 */
using UnityEngine;
using DG.Tweening;

public class HintTipAnim : MonoBehaviour {
	void Start()
	{
		this.transform.localScale = new Vector3(1f,0f,1f);
		this.transform.DOScale(Vector3.one,0.25f);
		this.transform.DOScale(new Vector3(1f,0f,1f),0.25f).SetDelay(3f).OnComplete(()=>
			{
				// Skips the destroy if the object is already gone.
				if (this.gameObject)
        		{
            		GameObject.Destroy(this.gameObject);
       			}
			});
	}
}
