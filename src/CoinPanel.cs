/*
 * Shows a coin total and pulses its label. AnimateCoins optionally writes the new total, then
 * restarts a 0.4 second scale of the label from 1 to 1.4 in x and y along scaleCurve, with z kept
 * at 1. Update steps the manual-bucket fiber once per frame.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class CoinPanel : MonoBehaviour
{
	public UISprite icon;
	
	public UILabel coins;
	
	public AnimationCurve scaleCurve;

	private Fiber animFiber = new Fiber(FiberBucket.Manual);
	
	void Start ()
	{

	}
	
	void Update()
	{
		animFiber.Step();
	}
	
	
	public void AnimateCoins(int totalCoins, bool updateCoinText = true, float soundPitch = 1.0f)
	{	
		
		if (updateCoinText)
		{
			coins.text = totalCoins.ToString();
		}
		
		animFiber.Start(Animate());	
	}
	
	void OnDestroy()
	{
		animFiber.Terminate();
	}
	
	IEnumerator Animate()
	{
		const float dur = 0.4f;
		const float scale = 1.4f;
	
		Vector3 scaleBegin = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3 scaleEnd = new Vector3(scale, scale, 1.0f);
		
		yield return Fibers.FiberAnimation.ScaleTransform(coins.transform, scaleBegin, scaleEnd, scaleCurve, dur);
		yield break;

	}
}
