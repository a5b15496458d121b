/*
 * Plays one-shot tweens on its own GameObject. StartAnimation moves and scales it in parallel from
 * source to destination over 0.4 seconds, then destroys the object. StartRotation turns it between
 * two orientations over the same time. Movement and rotation run on separate fibers, so a rotation
 * can overlap a move, and OnDestroy terminates both.
 */
using System.Collections;
using UnityEngine;

public class CoinAnimation : MonoBehaviour
{	
	
	public GameObject Coin;
	public GameObject BronzeTicket;
	public GameObject SilverTicket;
	public GameObject GoldTicket;
	
	public AnimationCurve travelCurve;
	public AnimationCurve scaleCurve;

	private Fibers.Fiber animFiber = new Fibers.Fiber();
	private Fibers.Fiber rotationFiber = new Fibers.Fiber();
	
	public void StartAnimation(Vector3 posSource, Vector3 posDest, Vector3 scaleSource, Vector3 scaleDest )
	{
		animFiber.Start(Animate(posSource, posDest, scaleSource, scaleDest));
	}
	
	public void StartRotation(Vector3 rotSource, Vector3 rotDest )
	{
		rotationFiber.Start(AnimateRotation(Quaternion.Euler(rotSource), Quaternion.Euler(rotDest)));
	}
	
	public void StartRotation(Quaternion rotSource, Quaternion rotDest )
	{
		rotationFiber.Start(AnimateRotation(rotSource, rotDest));
	}
	
	IEnumerator AnimateRotation(Quaternion rotSource, Quaternion rotDest )
	{
		const float animDuration = 0.4f;
		yield return Fibers.FiberAnimation.RotateTransform(gameObject.transform, rotSource, rotDest, null, animDuration);
		
		yield break;
	}

	void OnDestroy()
	{
		// Terminating here also stops a rotation that is still running when Animate's own Destroy
		// call removes the object.
		animFiber.Terminate();
		rotationFiber.Terminate();
	}

	IEnumerator Animate(Vector3 posSource, Vector3 posDest, Vector3 scaleSource, Vector3 scaleDest )
	{
		const float animDuration = 0.4f;
		
		yield return Fibers.FiberHelper.RunParallel
		(
			Fibers.FiberAnimation.MoveTransform(gameObject.transform, posSource, posDest, travelCurve, animDuration),
			Fibers.FiberAnimation.ScaleTransform(gameObject.transform, scaleSource, scaleDest, scaleCurve, animDuration)		
		);
		
		// This runs only after both parallel tweens have finished, so the object disappears at the
		// end of the 0.4 second flight.
		Destroy(gameObject);
		
		yield break;
	}

}
