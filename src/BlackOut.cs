/*
 * Keeps one static instance that grows a black overlay to 1.2 times the canvas height, or shrinks
 * it to zero, over 0.8 unscaled seconds.
 */
using UnityEngine;
using DG.Tweening;

public class BlackOut : MonoBehaviour
{
	public static BlackOut Instance;
	[SerializeField]
	private RectTransform blackOut;

	[SerializeField]
	private RectTransform myCanvasRect;

	private void Awake()
	{
		Instance = this;
	}

	public bool blackOutOver;
	public void BlackOutOn()
	{
		blackOutOver = true;
		blackOut.DOSizeDelta(new Vector2(0, myCanvasRect.sizeDelta.y * 1.2f),0.8f).SetUpdate(true);
	}
	public void BlackOutOff()
	{
		blackOut.DOSizeDelta(new Vector2(0, 0),0.8f).SetUpdate(true).OnComplete(()=>
		{ 
			// The flag clears only once the shrink tween finishes.
			blackOutOver = false;
		}
		);
	}
}
