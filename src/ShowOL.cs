/*
 * Shows and hides an overlay object, OLobj, over a dimmed backdrop, and runs an action when it is
 * clicked. Activate sets imactive, then after 0.1s starts the pop-in animation and a
 * mouse-tracking loop, and both keep running only while imactive holds. Deactivate clears imactive
 * and plays the pop-out. Click picks an action by actionType, sending messages to the game
 * manager, lane manager or overlay. The resulting flag blocks further clicks until the next
 * Activate, or until Click ends when the overlay stays shown.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class ShowOL : MonoBehaviour {
	public Transform OLobj;
	public float distance = 1.0f;
	public Transform gameMNGR;
	public Transform laneMNGR;
	public byte actionType = 0;
	public bool disappearOnClick = true;
	public AnimationCurve popAnim = new AnimationCurve( new Keyframe[] {new Keyframe (0.0f, 0.0f), new Keyframe (1.0f, 1.0f)});
	public Transform blackBackObj ;
	[Range(0,1)]
	public float backobjOpac = 0.5f;
	public float fadespeed = 4.0f;
	public float MaxSqrRadius = 0.5f;
	public AudioClip popsound;
	public AudioClip ripsound;
	public AudioClip quitsound;
	
	/// <summary>
	/// Set while a click is being handled; cleared by Activate, or at the end of Click when
	/// disappearOnClick is off.
	/// </summary>
	bool resulting = false;
	bool deactivclick = false;
	/// <summary>
	/// True when OLobj was assigned at Start; without it Activate and Deactivate skip all
	/// animation, tracking and messages to the overlay.
	/// </summary>
	bool OL = false;
	float timeranim = 0f;
	bool imactive = false;
	/// <summary>
	/// Set after Click has hidden the overlay, so the next Deactivate call from elsewhere only
	/// clears it instead of replaying the pop-out.
	/// </summary>
	bool disappearedfromclick = false;
	Renderer rendBack;
	AudioSource source;
	public virtual void Awake () {
		source = GetComponent<AudioSource> ();
		rendBack = blackBackObj.GetComponent<Renderer> ();
	}

	public virtual void Start () {
	
		if (OLobj!=null) {
			OL = true ;
		}
		
	}

	public virtual IEnumerator PlayActivAnim () {
		timeranim = 0;
		source.PlayOneShot (popsound, 1.0f);
		// Runs for about one second of the curve, or stops early once Deactivate clears imactive;
		// OLobj's local z moves from distance minus curve(0) toward distance minus curve(1).
		while (imactive && timeranim < 1.0f) {
			timeranim += Time.deltaTime;
			float curvresult = popAnim.Evaluate (timeranim);
			OLobj.localPosition = new Vector3 (OLobj.localPosition.x, OLobj.localPosition.y, distance - curvresult);
			Color coloo = rendBack.sharedMaterial.color;
			// Backdrop alpha ramps fadespeed times faster than the curve: with fadespeed 4 and
			// backobjOpac 0.5, alpha reaches 0.5 after 0.25s and holds there.
			coloo.a = Mathf.Clamp01 (timeranim * fadespeed) * backobjOpac;
			rendBack.sharedMaterial.color = coloo;
			yield return null ;
		}
		yield break;
	}

	public virtual IEnumerator PlayDeactivAnim () {
		// Plays the curve back from its end, 1, at 1.5 per second, so the pop-out lasts about 0.67s.
		timeranim = 1.0f;
        source.PlayOneShot(popsound, 1.0f);
		while (timeranim > 0) {
			float curvresult = popAnim.Evaluate (timeranim);
			OLobj.localPosition = new Vector3 (OLobj.localPosition.x, OLobj.localPosition.y, distance - curvresult);
			Color coloo = rendBack.sharedMaterial.color;
			coloo.a = Mathf.Clamp01 (curvresult) * backobjOpac;
			rendBack.sharedMaterial.color = coloo;
			yield return null ;
			// Decremented after the yield, so the first frame shows the curve's end value; here
			// alpha follows the curve value itself, not fadespeed.
			timeranim = timeranim - Time.deltaTime * 1.5f;
		}
		// After the loop, OLobj is parked at local z -1 and the backdrop alpha is set to 0,
		// whatever the last curve value was.
		OLobj.localPosition = new Vector3 (OLobj.localPosition.x, OLobj.localPosition.y, -1);
		timeranim = 0;
		float y = 0;
		Color col = rendBack.sharedMaterial.color;
		col.a = y;
		rendBack.sharedMaterial.color = col ;
		yield break ;
	}

	public virtual IEnumerator startMouseTrack () {
		while (imactive) {
			RaycastHit hit = new RaycastHit ();
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			// Only when the pointer ray hits a collider is a new offset computed and sent; on a
			// miss no LookAt message goes out that frame.
			if (Physics.Raycast (ray, out hit)) {
				Vector3 hitscreenPos = Camera.main.WorldToScreenPoint (hit.point);
				Vector3 OLobjscreen = Camera.main.WorldToScreenPoint (OLobj.position);
				
				Vector3 diffvector = hitscreenPos - OLobjscreen ;
				// x is divided by screen width and y by height times 1.778, so on a 16:9 screen
				// both use a width-based scale: at 1920x1080 a 540-pixel vertical offset becomes
				// about 540/1920, roughly 0.28.
				diffvector.x = diffvector.x / Camera.main.pixelWidth ;
				diffvector.y = diffvector.y / (Camera.main.pixelHeight * 1.778f) ;
				diffvector.z = 0 ;
				
				// Sends the normalized screen offset, with z zeroed, to OLobj's LookAt handler if
				// it has one.
				OLobj.SendMessage ("LookAt",  diffvector , SendMessageOptions.DontRequireReceiver);
				
				Debug.DrawRay (this.transform.position, new Vector3 (diffvector.x, 0, 0), Color.red, 0.05f);
				Debug.DrawRay (this.transform.position , new Vector3 (0,diffvector.y, 0), Color.green, 0.05f);
				Debug.DrawRay (this.transform.position, new Vector3 (0, 0,diffvector.z), Color.blue, 0.05f);
			}
			
			yield return null ;
		}
		print ("ended Mousetrack");
		yield break;
	}
	
	public virtual IEnumerator Activate () {
		
		resulting = false ;
		if (OL) {
			imactive = true;
			OLobj.BroadcastMessage ("awakeanim", SendMessageOptions.DontRequireReceiver);
			// Waits 0.1s after the awakeanim broadcast before starting pop-in and tracking.
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (PlayActivAnim ());
			StartCoroutine (startMouseTrack ());
		}
		print ("showed " + transform.name);
		yield break;
	}
	
	public virtual void Deactivate () {
		if (disappearedfromclick) {
			disappearedfromclick = false;
		}else{
			if (OL) {
				imactive = false ;
				StartCoroutine (PlayDeactivAnim ());
				OLobj.BroadcastMessage ("StopAllAnims", SendMessageOptions.DontRequireReceiver);
			}
		}
		
	}

	public virtual IEnumerator Click () {
		
		// Ignores clicks while an earlier one is still being handled.
		if (resulting)
			yield break;
		resulting = true;
		// actionType 4 plays the quit sound and sends GoToMenu; 3 sends ResetGame, which requires
		// a receiver; 2 and any value above 4 only log; 1 switches the overlay's pose; 0 switches
		// lane speed and the overlay's animation.
		if (actionType == 4) {
			source.PlayOneShot (quitsound, 1.0f);
			gameMNGR.SendMessage ("GoToMenu", SendMessageOptions.DontRequireReceiver);
		} else if (actionType == 3) {
			
			gameMNGR.SendMessage ("ResetGame");
		} else if (actionType == 2) {
			print ("No action for HowTo");
			
		} else if (actionType == 1) {
			print ("Ripped Dog paper");
			OLobj.BroadcastMessage ("SwitchPose", SendMessageOptions.DontRequireReceiver);
			source.PlayOneShot (ripsound, 1.0f);
		} else if (actionType == 0) {
			print ("Changed Slower speed");
			source.PlayOneShot (ripsound, 1.0f);
			laneMNGR.SendMessage ("SwitchSpeed", SendMessageOptions.DontRequireReceiver);
			OLobj.BroadcastMessage ("SwitchAnim", SendMessageOptions.DontRequireReceiver);
		} else {
			
			print ("No action for default");
		}
		// Deactivate runs before disappearedfromclick is set, so the pop-out plays now and only
		// the next external Deactivate is skipped; resulting stays true until the next Activate.
		if (disappearOnClick) {
			Deactivate ();
			disappearedfromclick = true;
			yield return new WaitForSeconds (1.0f);
		} else {
			resulting = false ;
		}
		yield break;
	}

	public virtual void Update () {
	}
}
