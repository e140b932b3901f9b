/*
 * Moves a crocodile model along a path from restpos to waitpos, then walks or slides it to the
 * food, chomps and returns it to rest. Start turns the inspector points into path geometry: two
 * straight segments joined by a circular arc. findpos maps a distance along that path to a
 * position and heading. CrocoComes and FakeComes start MoveCroc together with a follow-up
 * coroutine (walkandeat, iceslide or ResolveFake) that polls until MoveCroc sets crocState to 5.
 * Coroutines coordinate only through shared fields such as crocState, timermove, lookatBlend and
 * the sound flags. LateUpdate aims the head bone at foodtgt.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CrocoCrawler:MonoBehaviour{
	public Vector3 restpos = Vector3.zero;
	public Vector3 turnpos = Vector3.zero;
	public Vector3 waitpos = Vector3.zero;
	/// <summary>
	/// Distance by which eatpos stops short of the food, measured along the direction from waitpos
	/// to the food.
	/// </summary>
	public float mouthTorsoD = 0.25f;
	private Vector3 eatpos = Vector3.zero;
	public Vector3 foodpos = Vector3.zero;
	
	/// <summary>
	/// Distance before turnpos where the first straight segment ends, and distance after turnpos
	/// along seg2 where the arc rejoins the path.
	/// </summary>
	public float fillet;
	public Transform grid;
	public Transform guysObj;
	public Transform slideObj;
	public Transform explosionY;
	public Transform headbone;
	public float lookatlimit = 60f;
	public float slidespeed = 1;
	public AnimationCurve slideCurve = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public float walkspd = 1.5f;
	public float approachTime = 1f;
	public float leanin = 0.2f;
	public float lookatBlendMax = 0.5f;
	public Transform foodtgt;
	/// <summary>
	/// Bounds on eatpos.z, applied only in setfoodpos; OnDrawGizmos draws them as yellow lines.
	/// </summary>
	public float eatclampLeft = 2f;
	public float eatclampRight = 2.5f;
	/// <summary>
	/// Minimum and maximum seconds between idle tail wags, passed to Random.Range.
	/// </summary>
	public Vector2 tailRdm = new Vector2(5f, 15f);
	public AudioClip chompsound;
	public AudioClip chompavionsound;
	public AudioClip walksound;
	public AudioClip glissesound;
	public AudioClip opensound;
	public AudioClip tailsound;
	
	public bool soundwalking = false;
	public bool soundtailing = false;
	
	public bool showHideGizmos = true;
	AudioSource source;
	
	/// <summary>
	/// Food x is divided by this to get maligne, e.g. x = 1.2 gives floor(3.43) = 3 and a walk,
	/// while x = 1.5 gives 4 and a slide.
	/// </summary>
	float blocksize = 0.35f;
	Vector3 eatvec = Vector3.zero;
	Vector3 seg1 = Vector3.zero;
	Vector3 seg1N = Vector3.zero;
	Vector3 seg1R = Vector3.zero;
	Vector3 seg2 = Vector3.zero;
	Vector3 seg2N = Vector3.zero;
	Vector3 turnstartpos = Vector3.zero;
	Vector3 turnendpos = Vector3.zero;
	/// <summary>
	/// Path geometry set in Start: circloc is the arc length, rayon its radius, turnstart and
	/// turnend the path distances where the arc begins and ends, and longueurall the total path
	/// length.
	/// </summary>
	float circloc = .1f, rayon = .1f, bisangl = .1f, turnstart = 0.1f, turnend = 0.1f, longueurall = 0.1f;
	float tanprogress;
	Vector3 tgtpos = Vector3.zero;
	Vector3 tgtfor = Vector3.zero;
	
	public int myanim = 0;
	public float lean = 0;
	public bool queueB = false;
	public int chompstate = 0;
	
	float Timer = 0f;
	float timermove = 0f;
	float ticklean = 0f;
	Animator myanimator;
	CrocoAnim crocoanimscript;
	float pivotspeed = 2f;
	Vector3 finallookvec = Vector3.right;
	float lookatBlend = 0f;
	/// <summary>
	/// Below 2 the mouth opens during the approach, above 1 it opens in walkandeat, and 4 or more
	/// selects iceslide over walkandeat.
	/// </summary>
	int maligne = 1;
	bool moved = false;
	int crocState = 3;
	/*** crocstates :
		 * 3: watching idle
		 * 4: partial move
		 * 5: full move (in waiting pos)
	     */
	bool askedReset = false;
	/// <summary>
	/// Once true, eat coroutines that have not started their trip quit, and those already moving
	/// chomp twice without resetting, leaving the crocodile at eatpos.
	/// </summary>
	bool gamewon = false;
	/// <summary>
	/// Set for a while by KeepStill: FakeComes returns at once, while CrocoComes waits it out.
	/// </summary>
	bool keepingStill = false;
	bool waitingatstart = false;
	bool tailing = false;
	/// <summary>
	/// Starts true, so TailRoutine plays no idle wags until Unmutecrocotail is called.
	/// </summary>
	bool mutetail = true;
	
	/// <summary>
	/// Recomputes the segment vectors from the current inspector values on every draw, overwriting
	/// the copies Start made. The red lines cut across the fillet with a straight chord rather than
	/// the arc.
	/// </summary>
	public virtual void OnDrawGizmos(){
		if(showHideGizmos){
			
			seg1	= turnpos - restpos;
			seg2	= waitpos - turnpos;
			seg1N	= seg1.normalized;
			seg2N	= seg2.normalized;
			
			Gizmos.color = Color.red;
			
			Gizmos.DrawLine(restpos, restpos + seg1-seg1N*fillet);
			Gizmos.DrawLine(turnpos + seg2N*fillet, turnpos + seg2);
			Gizmos.DrawLine(restpos + seg1-seg1N*fillet, turnpos +seg2N*fillet);
			
			Gizmos.color = Color.cyan;
			
			Gizmos.DrawLine(restpos, restpos+Vector3.up);
			Gizmos.DrawLine(turnpos, turnpos+Vector3.up);
			Gizmos.DrawLine(waitpos, waitpos+Vector3.up);
			// eatpos is private and stays at the origin until Start or setfoodpos sets it.
			Gizmos.DrawLine(eatpos, eatpos+Vector3.up);
			
			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(foodpos, foodpos+Vector3.up);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(new Vector3(0,0.1f,eatclampLeft), new Vector3(3, 0.1f, eatclampLeft));
			Gizmos.DrawLine(new Vector3(0,0.1f,eatclampRight), new Vector3(3, 0.1f, eatclampRight));
		}
	}
	
	public virtual void Awake() {
		source = GetComponent<AudioSource>();
		// Every animation helper uses this Animator, so slideObj must be assigned before Awake.
		myanimator = slideObj.GetComponent<Animator>();
	}
	
	// Use this for initialization
	public virtual void Start (){
		finallookvec = headbone.forward;
		crocoanimscript = slideObj.GetComponent<CrocoAnim>();
		// Example: food (2,0,2), waitpos (2,0,0), mouthTorsoD 0.25 gives eatvec (0,0,2) and eatpos
		// (2,0,1.75); unlike setfoodpos, z is not clamped here.
		eatvec = foodpos-waitpos;
		eatpos = foodpos - eatvec.normalized * mouthTorsoD;
		tgtpos = restpos;
		
		seg1	= turnpos - restpos;
		seg2	= waitpos - turnpos;
		// The cross product is normal to the path plane. Rotating seg1 by 90° about it gives a
		// vector perpendicular to seg1 on the side seg2 turns toward, and findpos centres the arc
		// at turnstartpos + seg1R*rayon.
		Vector3 cross = Vector3.Cross(seg1, seg2);
		seg1R = Quaternion.AngleAxis(90, cross) * seg1;
		seg1R = seg1R.normalized;
		seg1N	= seg1.normalized;
		tgtfor = seg1N;
		
		// angl is half the angle at turnpos, and bisangl*2 is the turning angle, so circloc is
		// turning angle × radius. For a right-angle turn, angl = bisangl = π/4, rayon = fillet and
		// circloc = a quarter circle.
		float angl = Vector3.Angle(seg1,-seg2)*0.5f;
		angl *= Mathf.Deg2Rad;
		bisangl = Mathf.PI/2-angl;
		rayon = Mathf.Tan(angl)*fillet;
		circloc = bisangl*2*rayon;
		seg2N	= seg2.normalized;
		// Example: seg1 length 3, fillet 0.5, seg2 length 2, right angle: turnstart 2.5, turnend ≈
		// 3.285, longueurall ≈ 4.785.
		turnstart = seg1.magnitude - fillet;
		turnend = turnstart + circloc;
		turnstartpos = restpos + seg1N*turnstart;
		turnendpos = turnpos + fillet*seg2N;
		longueurall = turnend + seg2.magnitude - fillet;
	
		
		slideObj.position = restpos;
		slideObj.LookAt(restpos + seg1);
	
		lookatBlend = 0;
		StartCoroutine(TailRoutine());
	}
	
	public virtual void ResetMNGR(){
		// Stopping every coroutine also kills TailRoutine without clearing its flag, so tailing is
		// reset here to let ResetCroco start it again.
		StopAllCoroutines();
		tailing = false;
		ResetMe();
	}
	
	public virtual void ResetMe(){
		tgtpos = restpos;
		tgtfor = seg1N;
		slideObj.position = restpos;
		slideObj.LookAt(restpos + seg1);
		lookatBlend = 0;
		timermove = 0;
		StartCoroutine(ResetCroco(0));
		gamewon = false;
		keepingStill = false;
		waitingatstart = false;
		if(explosionY.gameObject.activeSelf) explosionY.gameObject.SetActive(false);
		soundwalking = false;
		soundtailing = false;
		source.volume = 1;
	}
	
	/// <summary>
	/// Approach with no meal: MoveCroc brings the crocodile to waitpos and ResolveFake sends it
	/// back. It is skipped entirely while keepingStill is set.
	/// </summary>
	public virtual void FakeComes(Transform mytransform, Vector3 myfoodpos, float landingtime){
		if(keepingStill) return;
		guysObj.SendMessage("CrocoWalk");
		crocState = 4;
		waitingatstart = false;
		foodtgt = mytransform;
		maligne = Mathf.FloorToInt(mytransform.position.x/blocksize);
		setfoodpos(myfoodpos);
		StartCoroutine(headBlendIn(lookatBlendMax, 0.5f));
		StartCoroutine(MoveCroc());
		StartCoroutine(headBlendIn(lookatBlendMax, 0.5f));
		
		StartCoroutine(ResolveFake(landingtime));
	}
	
	/// <summary>
	/// Must be run with StartCoroutine. It polls keepingStill every 0.1 s and subtracts the waited
	/// time from landingtime, e.g. 3 s with 0.5 s waited leaves 2.5 s, floored at zero.
	/// </summary>
	public virtual IEnumerator CrocoComes(Transform mytransform, Vector3 myfoodpos, float landingtime){
		float stillwait = 0;
		guysObj.SendMessage("CrocoWalk");
		while(keepingStill){
			waitingatstart = true;
			stillwait += .1f;
			yield return new WaitForSeconds(.1f);
		}
		crocState = 4;
		waitingatstart = false;
		landingtime -= stillwait;
		foodtgt = mytransform;
		maligne = Mathf.FloorToInt(mytransform.position.x/blocksize);
		setfoodpos(myfoodpos);
		StartCoroutine(MoveCroc());
		StartCoroutine(headBlendIn(lookatBlendMax, 0.5f));
		if(landingtime<0) landingtime = 0;
		if (maligne < 4) StartCoroutine(walkandeat(landingtime));
		else StartCoroutine(iceslide(landingtime));
	}
	
	/// <summary>
	/// Only z is clamped. Example: an eatpos z of 3 becomes eatclampRight, 2.5, while x and y stay
	/// as computed.
	/// </summary>
	public virtual void setfoodpos(Vector3 setpose){
		eatvec = setpose-waitpos;
		eatpos = setpose - eatvec.normalized * mouthTorsoD;
		eatpos.z = Mathf.Clamp(eatpos.z, eatclampLeft, eatclampRight);
		foodpos = setpose;
	}
	
	/// <summary>
	/// Besides returning the position, it writes tgtfor, and on the arc also tanprogress and
	/// ticklean, which MoveCroc reads right after the call.
	/// </summary>
	public virtual Vector3 findpos(float cursDist){
		Vector3 pos = Vector3.zero;
		if(cursDist<turnstart){
			pos = restpos + seg1N*cursDist;
			tgtfor = seg1N;
		}else if(cursDist > turnend){
			float restDist = cursDist-turnend;
			pos = turnendpos + seg2N*restDist;
			tgtfor = seg2N;
		}else{
			float arcL = cursDist - turnstart;
			float arcangl = arcL/rayon;
			float cosangl = Mathf.Cos(arcangl);
			float sinangl = Mathf.Sin(arcangl);
			// Point on the circle: angle 0 gives turnstartpos, and angle bisangl*2 (arc length
			// circloc) reaches the start of the second straight.
			pos = seg1R*-cosangl*rayon + seg1N*sinangl*rayon;
			pos += turnstartpos + seg1R*rayon;
			tanprogress = arcL/circloc;
			tgtfor = Vector3.Lerp(seg1N, seg2N, tanprogress);
			// Example with leanin 0.2: 0.1 into the arc gives 0.5, shown by MoveCroc as lean 0.4,
			// and from 0.2 on it saturates at 0.8. The value is kept after the arc until
			// resetqueue lowers it.
			ticklean = arcL/leanin;
		}
		return pos;
	}
	
	/// <summary>
	/// Elapsed time maps linearly to path distance, so the speed is constant at
	/// longueurall/approachTime.
	/// </summary>
	public virtual IEnumerator MoveCroc(){
		lean = 0;
		ticklean = 0;
		myanimator.SetFloat("lean", lean);
		playwalk();
		StartCoroutine(walksoundroutine());
		if(maligne<2){
			StartCoroutine(openmouth(0.8f));
			source.PlayOneShot(opensound, 1f);
		}
		// timermove is a field, so a second MoveCroc started while one is running shares and
		// advances the same clock. It is reset after the loop ends and by ResetMe.
		while(timermove<approachTime){
			var progress = timermove/approachTime;
			var progresscurs = longueurall*progress;
			tgtpos = findpos(progresscurs);
			slideObj.position = tgtpos;
			slideObj.LookAt(tgtpos + tgtfor);
			timermove+=Time.deltaTime;
			lean = Mathf.Clamp01(ticklean)*0.8f;
			myanimator.SetFloat("lean", lean);
			yield return null;
		}
		// The last frame stops short of the end, so the position snaps to waitpos. Setting
		// crocState to 5 releases the coroutines polling for it.
		slideObj.position = waitpos;
		timermove = 0;
		soundwalking =false;
		playsit();
		playtail();
		StartCoroutine(tailsoundroutine());
		crocState = 5;
		moved = true;
	}
	
	/// <summary>
	/// Ramps ticklean toward zero at vitesse per second and mirrors it into lean, e.g. from 1 at
	/// vitesse 4 it takes 0.25 s; the final write clears any overshoot.
	/// </summary>
	public virtual IEnumerator resetqueue(float vitesse){
		ticklean = Mathf.Clamp01 (ticklean);
		myanimator.SetFloat("lean", lean);
		if(ticklean>0) while(ticklean>0){
			ticklean -=Time.deltaTime*vitesse;
			lean = ticklean;
			myanimator.SetFloat("lean", lean);
			yield return null;
		}
		else while(ticklean<0){
			ticklean +=Time.deltaTime*vitesse;
			lean = ticklean;
			myanimator.SetFloat("lean", lean);
			yield return null;
		}
		lean = 0;
		myanimator.SetFloat("lean", lean);
	}
			
	/// <summary>
	/// After the delay, snaps back to rest, returns crocState to 3 and plays one short tail wag.
	/// TailRoutine does nothing if it is already running.
	/// </summary>
	public virtual IEnumerator ResetCroco( float delay){
		yield return new WaitForSeconds(delay);
		lean = 0;
		ticklean = 0;
		myanimator.SetFloat("lean", lean);
		foodtgt = null;
		slideObj.position = restpos;
		slideObj.LookAt(slideObj.position + seg1N);
		stoptail();
		soundtailing = false;
		playsit();
		stopchomp();
		finallookvec = seg1N;
		lookatBlend = 0;
		
		crocState = 3;
		moved = false;
		guysObj.SendMessage("CrocoDort");
		yield return new WaitForSeconds(1.5f);
		playtail();
		StartCoroutine(tailsoundroutine());
		yield return new WaitForSeconds(0.7f);
		stoptail();
		yield return new WaitForSeconds(0.2f);
		source.Stop();
		soundtailing = false;
		StartCoroutine(TailRoutine());
	}
	
	public virtual IEnumerator walksoundroutine(){
		// The flag is both the guard and the stop signal: a second start exits at once, and
		// clearing it ends the loop after the current 0.333 s wait.
		if(soundwalking) yield break;
		soundwalking = true;
		while(soundwalking){
			source.PlayOneShot(walksound, 1f);
			yield return new WaitForSeconds(.333f);
		}
	}
	public virtual IEnumerator tailsoundroutine(){
		if(soundtailing) yield break;
		soundtailing = true;
		// One tail sound every 1.3 s at volume 0.2 until soundtailing is cleared.
		while(soundtailing){
			yield return new WaitForSeconds(.4f);
			source.PlayOneShot(tailsound, .2f);
			yield return new WaitForSeconds(.9f);
		}
	}
	
	public virtual IEnumerator TailRoutine(){
		if(tailing) yield break;
		tailing = true;
		while(tailing){
			yield return new WaitForSeconds(Random.Range(tailRdm.x,tailRdm.y));
			// Wags only while idle or resting and unmuted. Half the time the tail stops before the
			// sound, otherwise the sound stops first.
			if(crocState<4 && !mutetail){
				playtail();
				StartCoroutine(tailsoundroutine());
				var shortlong = Random.value;
				if(shortlong < .5f){
					yield return new WaitForSeconds(.7f);
					stoptail();
					yield return new WaitForSeconds(.2f);
					source.Stop();
					soundtailing = false;
				}else{
					yield return new WaitForSeconds(1.2f);
					source.Stop();
					soundtailing = false;
					yield return new WaitForSeconds(.2f);
					stoptail();
				}
			}
		}
	}
	
	public virtual void Mutecrocotail() { mutetail = true;}
	public virtual void Unmutecrocotail() { mutetail = false;}
	
	public virtual IEnumerator walkandeat(float tgtLandTime){
		var statewait = 0f;
		while(crocState<5){
			statewait += .1f;
			yield return new WaitForSeconds(.1f);
		}
		if(gamewon) yield break;
		Vector3 vecwalk = eatpos - waitpos;
		Vector3 infor = seg2;
		var tripdist = Vector3.Distance(eatpos, waitpos);
		var triptime = tripdist/walkspd;
		// The wait is chosen so the trip ends near tgtLandTime. Example: 1.5 m at walkspd 1.5
		// takes 1 s; with tgtLandTime 3 and 1.2 s spent polling, it waits 0.8 s.
		var jumptime = tgtLandTime - (triptime + statewait);
		if(jumptime>0) yield return new WaitForSeconds(jumptime);
		StartCoroutine(headBlendIn(0.95f, 2.2f));
		StartCoroutine(resetqueue(2f*pivotspeed));
		soundtailing = false;
		StartCoroutine(walksoundroutine());
		playwalk();
		stoptail();
		// Example: triptime 1 s opens the mouth after 0.2 s; the delay is kept between 0 and 1 s.
		var opentime = Mathf.Clamp01(triptime - 0.8f);
		if(maligne > 1) {
			StartCoroutine(openmouth(opentime));
			source.PlayOneShot(opensound, 1f);
		}
		var i = 0f;
		while(i<triptime){
			var progress = i/triptime;
			slideObj.position = waitpos + progress*vecwalk;
			// i*pivotspeed reaches 1 after 1/pivotspeed seconds and Lerp clamps it. The result is
			// used only as a direction by LookAt.
			tgtfor = Vector3.Lerp(infor, vecwalk, i*pivotspeed);
			slideObj.LookAt(slideObj.position+tgtfor);
			yield return null;
			i += Time.deltaTime;
		}
		slideObj.position = eatpos;
		soundwalking =false;
		playchomp();
		source.PlayOneShot(chompsound, 1f);
		playsit();
		// Clears foodtgt... foodtgt can already be null after a reset, hence the check.
		if(foodtgt!=null)foodtgt.SendMessage("Chomped", 0.1f);
		if(!gamewon){
			guysObj.SendMessage("Guy3ShowSign", true);
			StartCoroutine(ResetCroco(1.2f));
		}else{
			playchomp();
			source.PlayOneShot(chompsound, 1f);
		}
	}
	
	/// <summary>
	/// Same timing scheme as walkandeat, using slidespeed. Position and heading both follow
	/// slideCurve, so the slide can ease in or accelerate.
	/// </summary>
	public virtual IEnumerator iceslide(float tgtLandTime){
		var statewait = 0f;
		while(crocState<5){
			statewait += .1f;
			yield return new WaitForSeconds(.1f);
		}
		if(gamewon) yield break;
		Vector3 vecslide = eatpos - waitpos;
		Vector3 infor = seg2;
		var tripdist = Vector3.Distance(eatpos, waitpos);
		var triptime = tripdist/slidespeed;
		var jumptime = tgtLandTime - (triptime + statewait);
		if(jumptime>0) yield return new WaitForSeconds(jumptime);
		StartCoroutine(headBlendIn(0.95f, 1.5f));
		StartCoroutine(resetqueue(5f));
		stoptail();
		soundtailing = false;
		playpush();
		var opentime = Mathf.Clamp01(triptime - 1.5f);
		StartCoroutine(openmouth(opentime));
		source.PlayOneShot(opensound, 1f);
		yield return new WaitForSeconds(.2f);
		source.PlayOneShot(glissesound, 1f);
		var i = 0f;
		while(i<triptime){
			var progress = i/triptime;
			var progressaccel = slideCurve.Evaluate(progress);
			slideObj.position = waitpos + progressaccel*vecslide;
			tgtfor = Vector3.Lerp(infor, vecslide, progressaccel);
			slideObj.LookAt(slideObj.position+tgtfor);
			yield return null;
			i += Time.deltaTime;
		}
		slideObj.position = eatpos;
		source.PlayOneShot(chompsound, 1f);
		playchomp();
		if(foodtgt!=null) foodtgt.SendMessage("Chomped", 0.1f);
		if(!gamewon){
			guysObj.SendMessage("Guy3ShowSign", true);
			StartCoroutine(ResetCroco(1.2f));
		}else{
			playchomp();
			source.PlayOneShot(chompsound, 1f);
		}
	}
	
	/// <summary>
	/// Resolves a fake approach: opens the mouth at waitpos, waits until the landing time plus 0.5
	/// s, then silences the sound and resets.
	/// </summary>
	public virtual IEnumerator ResolveFake(float tgtLandTime){
		var statewait = 0f;
		while(crocState<5){
			statewait += .1f;
			yield return new WaitForSeconds(.1f);
		}
		if(gamewon) yield break;
		StartCoroutine(openmouth(0.1f));
		source.PlayOneShot(opensound, 1f);
		var sightime = tgtLandTime - statewait;
		if(sightime>0) yield return new WaitForSeconds(sightime);
		yield return new WaitForSeconds(.5f);
		soundtailing = false;
		source.Stop();
		if(!gamewon){
			guysObj.SendMessage("Guy3ShowSign", false);
			StartCoroutine(ResetCroco(1.2f));
		}
	}
	
	public virtual IEnumerator RYouDone(){
		while(crocState>3 || waitingatstart) yield return new WaitForSeconds(.05f);
		transform.parent.SendMessage("ImDone");
		guysObj.SendMessage("RYouDone");
	}
	
	public virtual IEnumerator gameiswon(){
		gamewon = true;
		yield return new WaitForSeconds(1.5f);
		soundtailing = false;
	}
	
	public virtual IEnumerator chompYellow(float delay){
		// The mouth opens 1.5 s before delay and the chomp comes at delay - 0.1 s. The explosion
		// shows 0.15 s later, 0.4 in front of the head, and hides 1.5 s after that.
		yield return new WaitForSeconds(delay-1.5f);
		StartCoroutine(openmouth(0));
		source.PlayOneShot(opensound, 1f);
		yield return new WaitForSeconds(1.4f);
		source.PlayOneShot(chompavionsound, 1f);
		playchomp();
		yield return new WaitForSeconds(0.15f);
		explosionY.gameObject.SetActive(true);
		explosionY.position = headbone.position + Vector3.forward*0.4f;
		yield return new WaitForSeconds(1f);
		stopchomp();
		yield return new WaitForSeconds(0.5f);
		explosionY.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Takes an object so any boxed number works through Convert.ToSingle. With overlapping calls,
	/// the first to finish clears the flag.
	/// </summary>
	public virtual IEnumerator KeepStill(object delay){
		keepingStill = true;
		yield return new WaitForSeconds(System.Convert.ToSingle(delay));
		keepingStill = false;
	}
	
	/// <summary>
	/// Animator parameters: myanim 0 sit, 1 walk, 2 push; chompstate 0 closed, 1 open, 2 chomp;
	/// queueB drives the tail wag.
	/// </summary>
	public virtual void playwalk() { myanimator.SetInteger("myanim", 1);}
	public virtual void playtail() { myanimator.SetBool("queueB", true);}
	public virtual void stoptail() { myanimator.SetBool("queueB", false);}
	public virtual void playchomp() { myanimator.SetInteger("chompstate", 2);}
	public virtual void stopchomp() { myanimator.SetInteger("chompstate", 0);}
	public virtual void playsit() { myanimator.SetInteger("myanim", 0);}
	public virtual void playpush() { myanimator.SetBool("queueB", false); myanimator.SetInteger("myanim", 2);}
	public virtual IEnumerator openmouth(float delay){
		yield return new WaitForSeconds(delay);
		myanimator.SetInteger("chompstate", 1);
	}
	
	// Update is called once per frame
	public virtual void Update (){
	}
	
	/// <summary>
	/// Only raises lookatBlend, by bspeed per second, and may overshoot amount by one frame's step;
	/// resets set it back to 0.
	/// </summary>
	public virtual IEnumerator headBlendIn(float amount, float bspeed){
		while(lookatBlend<amount){
			lookatBlend += Time.deltaTime*bspeed;
			yield return null;
		}
		print("headblended: "+lookatBlend);
	}
	
	// headbone lookat, doit être en LateUpdate
	public virtual void LateUpdate(){
		// Aims 0.05 above the target and blends from the head's current forward by lookatBlend.
		// With no target, finallookvec keeps its last value, which ResetCroco sets to seg1N.
		if(foodtgt!=null){
			var fromvec = headbone.forward;
			
			var foodvec = foodtgt.position + Vector3.up*0.05f;
			var tovec = foodvec - headbone.position;
			
			var planeN = Vector3.Cross(slideObj.forward, tovec);
			var angl = Vector3.Angle(slideObj.forward, tovec);
			// Rotating the body forward by lookatlimit within the body–target plane puts the aim
			// on the edge of the allowed cone, on the target's side.
			if(angl> lookatlimit){
				tovec = Quaternion.AngleAxis(lookatlimit, planeN)* slideObj.forward;
			}
			
			finallookvec = Vector3.Slerp(fromvec, tovec, lookatBlend);
		}
		headbone.LookAt(headbone.position + finallookvec);
	}
}
