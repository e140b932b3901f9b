/*
 * Runs the launch pad: LoadStone spawns a red or blue stone at a lane, and while the pad is active
 * and loaded, Update raycasts the mouse to pick the lane and swings slingVal along a ping-pong
 * curve shown through the shader's _Transluc value. Click then launches the stone with power from
 * slingVal and clears loaded. While inactive, BeautyBlink pulses lane 5 until Activate. The
 * loaded, activelane, slingVal and playStone fields are shared by all these paths.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LpadMGMT : MonoBehaviour {

	/// <summary>
	/// Start sets this curve to ping-pong for aiming and SlingCurveb to loop for the idle blink.
	/// </summary>
	public AnimationCurve SlingCurven = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public AnimationCurve SlingCurveb = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public float speed = 1.5f;
	public Transform pierreRouge;
	public Transform pierreBleue;
	public Vector3 defaultStonePos = new Vector3(2.25f,0,-13f);
	public float throwPow = 12f;
	public float minPow = 4f;
	public Transform grid;
	public Transform coucou;
	public Renderer rend;
	public GameObject LpadObj;
	public float laneRatio = 0.1f;
	public float laneOffset = 0.1f;
	public float laneXZero = 0.5f;
	public float blocksize = 0.35f;
	public float laneStartZ = -5.0f;
	public float laneLenght = 1.0f;
	public float offsetL = 0.2f;
	public bool showHideGizmos = true;
	public AudioClip launchsound;
	public AudioClip lanesound;
	public AudioClip outsound;
	[Range(0f,1f)] public float laneClckVol = 0.5f;
	private AudioSource source;
	private float slingVal = 0.0f;
	private bool imactive;
	private bool loaded = false;
	private Vector2 pointedpos = Vector2.zero;
	private int activelane;
	private int oldlane;
	private bool askedReset;
	private Transform playStone;
	private int speedstate;
	private float speedori = 1.5f;


	
	public void OnDrawGizmos () {
		if(showHideGizmos){
			Gizmos.color = Color.yellow;
			for (int j = 0; j < 8; j++) {
				Gizmos.DrawLine(new Vector3(laneXZero+j*blocksize,0.03f,laneStartZ), new Vector3(laneXZero+j*blocksize,0.03f,laneStartZ+2.64f));
			}
			Gizmos.color = new Color(0.8f,0.1f,0.4f,0.4f);
			Gizmos.DrawSphere(defaultStonePos, 0.15f);
		}
	}
	
	
	public void Awake () {
		source = GetComponent<AudioSource>();
	}
	
	public void Start () {
		speedori = speed;
		SlingCurven.postWrapMode = WrapMode.PingPong;
		SlingCurveb.postWrapMode = WrapMode.Loop;
		rend = LpadObj.GetComponent<Renderer>();
		activelane = 5;
	}
	
	public void ResetMNGR () {
		// Slide is started from this component too, so this also stops a stone in flight.
		StopAllCoroutines ();
		ResetMe();
	}
	public void ResetMe () {
			activelane = 5;
			loaded = false;
			playStone = null;
	}
	
	public void LoadStone (bool red) {
		if(red)
			playStone = Instantiate(pierreRouge);
		else
			playStone = Instantiate(pierreBleue);

		// Lane centre: lane 5 with blocksize 0.35 gives x = 1.75 - 0.175 = 1.575.
		if(imactive)
			playStone.position = new Vector3(activelane*blocksize-blocksize*0.5f,0,defaultStonePos.z);
		else{
			playStone.position = new Vector3(5*blocksize-blocksize*0.5f,0,defaultStonePos.z);
			StartCoroutine (BeautyBlink());
		}

		playStone.GetComponent<Pierre2>().grid = grid;
		playStone.GetComponent<Pierre2>().coucou = coucou;
		if(!red)
			playStone.GetComponent<Pierre2>().redness = false;
		loaded = true;
	}
	
	public void Deactivate ()
	{
		imactive = false;
		CleanColor();
		// Clearing oldlane makes the first CheckLane after reactivation count as a lane change.
		oldlane = 0;
	}
	public void Activate ()
	{
		imactive = true;
	}
	public void CleanColor () {
		rend.material.SetFloat("_Transluc", 0.0f);
	}
	
	public IEnumerator BeautyBlink () {
		rend.material.SetFloat("_Lane", 5*laneRatio+laneOffset);
		float timerb = 0.0f;
		// Ends when Activate sets imactive; the looped curve repeats each unit of timerb.
		while(!imactive){
			timerb += Time.deltaTime;
	     	slingVal = SlingCurveb.Evaluate(timerb);
			rend.material.SetFloat("_Transluc", slingVal*laneLenght+offsetL);
			yield return null;
		}
		
	}
	
	public void Click () {
		// Lane 0 marks a pointer off the pad and lane 1 faces the board's black border row, so a
		// stone is launched only from lanes 2 to 8 and with a stone loaded.
		if(loaded && activelane > 1){ //if playstone is in the pipe, send it
			rend.material.SetFloat("_Lane", activelane*laneRatio+laneOffset);
			source.PlayOneShot(launchsound, 1);
			// Power is slingVal*throwPow+minPow: slingVal 0.5 gives 0.5*12+4 = 10, and 4 at zero.
			StartCoroutine (playStone.GetComponent<Pierre2>().Slide(slingVal*throwPow+minPow,0,0));
			slingVal = 0;
			loaded = false;
		}
	}
	
	// The old lane launcher (LaneClick, ObjClick, SlingShot) places and launches through these.
	public void PlacePlayStone (Vector3 stonepos) {
		// Ignored until a stone is loaded.
		if(loaded) playStone.position = stonepos;
	}

	public void Launch (float slingvalue) {
		slingVal = slingvalue;
		Click();
	}
	
	public void CheckLane (Vector2 checkpoint) {
		if(checkpoint.x < 8*blocksize){
		// x = 1.0 with blocksize 0.35 gives floor(2.86)+1 = lane 3.
		activelane = Mathf.FloorToInt(checkpoint.x/blocksize) +1;
		if(activelane != oldlane){
			source.PlayOneShot(lanesound, laneClckVol);
			oldlane = activelane;
			rend.material.SetFloat("_Lane", activelane*laneRatio+laneOffset);
			playStone.position = new Vector3(activelane*blocksize-blocksize*0.5f,0,defaultStonePos.z);
		}
		}
		else{
			// Off the pad, lane 0 blocks Click, and zeroing oldlane makes re-entry replay the
			// sound and move the stone.
			activelane = 0;
			oldlane = 0;
		}
	}
	public void SwitchSpeed () {
		// Three steps: with speed 1.5, calls give 1.125, 0.75, then back to 1.5.
		if(speedstate > 1){
			speedstate = 0;
			speed = speedori;
		}
		else{
			speedstate++;
			speed -= 0.25f*speedori;
		}

	}
	
	public void Update () {
	
		if(imactive) {
			if(loaded){
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					if(Physics.Raycast (ray, out hit)){
						pointedpos = new Vector2(hit.point.x,hit.point.z);
						CheckLane(pointedpos);
					}
					// Uses absolute Time.time, so the phase is not reset per stone; the curve
					// climbs and falls over 2/speed seconds.
					slingVal = SlingCurven.Evaluate(Time.time*speed);
					rend.material.SetFloat("_Transluc", slingVal*laneLenght+offsetL);
				}
			}

	}
}
