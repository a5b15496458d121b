/*
 * Blends five looping Spine animations so a character looks toward the mouse cursor. Start puts a
 * base pose on track 0 and up, right, down and left poses on tracks 1 to 4, each named by a suffix
 * on anim. Each Update measures the direction from this object to the mouse, turns referenceCube
 * to show it, and sets every track's mix from that direction scaled by neutralMix. useFirstMethod
 * chooses between linear per-axis weights and angle-based weights that are normalised to sum to
 * one.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineLookAt : MonoBehaviour {
	
	public SkeletonAnimation spine;
	public Transform referenceCube;
	public UILabel angleDebug;
	
	[SpineAnimation]
	public string anim = "Idle";
	
	public float lookAtSpeed = 3f;
	public bool useFirstMethod = true;
	
	/// <summary>
	/// Weight of the directional looks from 0 to 1; it rises at lookAtSpeed per second while the
	/// left button is held, and at 0 only the base track shows.
	/// </summary>
	private float neutralMix;
	
	private void Start(){
		
		spine.state.SetAnimation(0,anim+"Base",true);
		spine.state.SetAnimation(1,anim+"Up",true);
		spine.state.SetAnimation(2,anim+"Right",true);
		spine.state.SetAnimation(3,anim+"Down",true);
		spine.state.SetAnimation(4,anim+"Left",true);
	}
	
	private void Update () {
		
		Vector3 mouseWorldPos = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
		Vector2 diff = mouseWorldPos - transform.position;
		float zRot = Mathf.Atan2(diff.y,diff.x)*Mathf.Rad2Deg;
		referenceCube.localRotation = Quaternion.Euler(0,0,zRot);
		
		diff.Normalize();
		
		if (useFirstMethod){
			
			// First Method
			// hide our special looks while neutralMix equals 0
			spine.state.GetCurrent(0).mix = 1-neutralMix;
			// For example, with diff (0.6, 0.8) and neutralMix 1, up gets 0.8, right 0.6, and down
			// and left 0, so these weights are not normalised.
			spine.state.GetCurrent(1).mix = diff.y>0?diff.y*neutralMix:0;
			spine.state.GetCurrent(2).mix = diff.x>0?diff.x*neutralMix:0;
			spine.state.GetCurrent(3).mix = diff.y<0?-diff.y*neutralMix:0;
			spine.state.GetCurrent(4).mix = diff.x<0?-diff.x*neutralMix:0;
		}
		
		else{
		
			// Second Method
			// hide our special looks while neutralMix equals 0
			float[] blendAmounts = new float[5];
			blendAmounts[0] = 1-neutralMix;
			blendAmounts[1] = BlendAmount(diff,Vector2.up)*neutralMix;
			blendAmounts[2] = BlendAmount(diff,Vector2.right)*neutralMix;
			blendAmounts[3] = BlendAmount(diff,Vector2.down)*neutralMix;
			blendAmounts[4] = BlendAmount(diff,Vector2.left)*neutralMix;
			
			// For a nonzero diff the nearest axis lies within 45 degrees and scores 1, so total is
			// at least 1; at 30 degrees from right with neutralMix 1, right 1 and up 0.667
			// normalise to 0.6 and 0.4.
			float total = 0;
			for (int i = 0; i < blendAmounts.Length; i++)
				total+=blendAmounts[i];
			
			for (int i = 0; i < blendAmounts.Length; i++)
				blendAmounts[i] /= total;
			
			for (int i = 0; i < blendAmounts.Length; i++)
				spine.state.GetCurrent(i).mix = blendAmounts[i];
			
		}
		
		if (Input.GetMouseButton(0)){
			neutralMix += Time.deltaTime*lookAtSpeed;
		}
		else{
			neutralMix -= Time.deltaTime*lookAtSpeed;
		}
		neutralMix = Mathf.Clamp01(neutralMix);
	}
	
	private float BlendAmount(Vector2 lookAt, Vector2 forward){
		
		float angle = Vector2.Angle(lookAt,forward);
		// Full weight under 45 degrees, fading linearly to 0 at 90 degrees; for example, 60
		// degrees gives 1 - 15/45 = 0.667.
		return angle<45?1:(angle>90?0:1-(angle-45f)/45f);
	}
}
