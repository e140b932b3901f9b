/*
 * Drives a sideways mover that carries a bird on a perch that can extend. The mover strafes along
 * Z to a queued target and waits for the target to line up. It then pushes the bird out along
 * local X while stretching the perch to match, pulls it back and returns to its rest Z.
 * QueueTarget lets one request through at a time using the travelling flag. GoPunch chains into
 * Punch, and Punch chains into Gohome, which clears travelling so the next queued target can
 * start. Coucou blocks the current cbTgt when it sits inside a Z window and otherwise plays a
 * short fake stroke, while RYouDone watches targetwaiting to report completion.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class CoucouFlasher : MonoBehaviour
{
	public float coucouSpeed = 5f;
	
	public float punchtol = 0.25f;
	
	public float strafeSpeed = 2f;
	
	public float strafeConstant = 1;
	
	public float pushSpeed = 20f;
	
	public float punchpause = 0.5f;
	
	public float fakeCoucouDist = 0.5f;
	
	public float playzoneminZ = -0.5f;
	
	public float playzonemaxZ = 2.5f;
	
	public float crocozoneW = 1f;
	
	public Transform bird;
	
	public Transform birdObj;
	
	public Transform perche;
	
	public Transform grid;
	
	public Color gizmoColor = new Color(0f,1f,.5f,.5f);
	
	public AudioClip bigCoucousound;
	
	public AudioClip smllCoucousound;
	
	public AudioClip logHousesound;
	
	private AudioSource source;
	
	/// <summary>
	/// Rest Z, overwritten in Start with the object's scene position; ResetMe and Gohome return
	/// here.
	/// </summary>
	private float coucourestZ = -1.9f;
	
	private float startZ = -1.9f;
	
	private float targetZ;
	
	private Transform cbTgt;
	
	private int cbTgtLine;
	
	/// <summary>
	/// Captured in Start: x is the bird's retracted offset and z doubles as the retracted perch
	/// length.
	/// </summary>
	private Vector3 offsetbird = Vector3.zero;
	
	private float targetX = 3f;
	
	private bool coucouing;
	
	private bool alreadymoving;
	
	private bool askedReset;
	
	private bool travelling;
	
	private bool homedone = true;
	
	private float dist;
	
	private float punchtriptime;
	
	private float lat2go;
	
	private float lateraltime;
	
	private float elapsedtime;
	
	/// <summary>
	/// Raised when a target is queued and lowered after each completed Punch; RYouDone waits for
	/// zero.
	/// </summary>
	private int targetwaiting;
	
	private bool falsepunching;
	
	/// <summary>
	/// Generation counter for fake strokes: each new one bumps it, so older FalsePunch coroutines
	/// see a different value and stop.
	/// </summary>
	private int fpwaiting;
	
	public virtual void OnDrawGizmos()
	{
	}

	public virtual void Awake()
	{
		source = GetComponent<AudioSource>();
	}

	public virtual void Start()
	{
		coucourestZ = transform.position.z;
		startZ = coucourestZ;
		targetZ = coucourestZ;
		offsetbird = bird.localPosition;
		perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, offsetbird.z);
	}

	public virtual void ResetMNGR()
	{
		// Stopping coroutines first keeps any running stroke or strafe from writing to the
		// transforms after ResetMe restores them.
		StopAllCoroutines();
		ResetMe();
	}

	public virtual void ResetMe()
	{
		coucouing = false;
		alreadymoving = false;
		travelling = false;
		dist = 0;
		punchtriptime = 0;
		lat2go = 0;
		lateraltime = 0;
		elapsedtime = 0;
		transform.position = new Vector3(transform.position.x, transform.position.y, coucourestZ);
		bird.localPosition = new Vector3(offsetbird.x, bird.localPosition.y, bird.localPosition.z);
		perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, offsetbird.z);
		targetwaiting = 0;
		falsepunching = false;
		fpwaiting = 0;
	}

	public virtual void Coucou()
	{
		if (travelling == false)
		{
			bool should_punch = false;
			if (cbTgt != null)
			{
				float distZ = cbTgt.position.z - transform.position.z;
				// The window shifts back 0.05 per line, so for cbTgtLine 2 a block happens only
				// when distZ is strictly between -1.3 and -0.9. The red ray marks the window's
				// near edge for one second.
				if (distZ > -1.2f - (cbTgtLine*.05f) && distZ < -0.8f - (cbTgtLine*.05f))
					should_punch = true;
				Debug.DrawRay(new Vector3(0, .1f, transform.position.z - 1.2f - (cbTgtLine * .05f)), Vector3.forward * .25f, Color.red, 1f);
			}
			if (!should_punch)
			{
				// Bumping the counter before starting cancels any earlier fake stroke still
				// running.
				fpwaiting++;
				StartCoroutine(FalsePunch(fakeCoucouDist, 0.07f));
				source.PlayOneShot(smllCoucousound, 1f);
			}
			else
			{
				Cuckblock();
				
			}
		}
	}

	public virtual IEnumerator QueueTarget(Transform target)
	{
		// Snapshotted now, so the strafe heads for where the target was when queued, not where it
		// is when its turn comes.
		Vector3 targetposthen = target.position;
		targetwaiting++;
		// Only one waiting request gets through: GoPunch sets travelling before its first yield,
		// so the others keep looping.
		while (travelling)
			yield return null;
		StartCoroutine(GoPunch(target, targetposthen));
	}

	public virtual IEnumerator GoPunch(Transform target, Vector3 targetpos)
	{
		travelling = true;
		startZ = transform.position.z;
		targetZ = targetpos.z;
		dist = targetpos.x;		
		// Extension time comes from the target's world X, e.g. x 2 at coucouSpeed 5 gives 0.4 s;
		// the same duration is sent to the target with push.
		punchtriptime = dist / coucouSpeed;
		lat2go = targetZ-transform.position.z;
		lateraltime = strafeConstant;
		elapsedtime = 0;
		source.PlayOneShot(logHousesound, 1f);
		// SmoothStep eases from startZ to the snapshot Z over strafeConstant seconds, whatever the
		// distance.
		while (elapsedtime < lateraltime)
		{
			elapsedtime += Time.deltaTime;
			float progress = elapsedtime / lateraltime;
			float p = Mathf.SmoothStep(startZ, targetZ, progress);
			transform.position = new Vector3( transform.position.x, transform.position.y, p );
			yield return null;
		}
		// The live target may still be off after the strafe, so this waits until it is within 0.02
		// on Z, then pauses 0.3 s before pushing.
		while (Mathf.Abs(target.position.z - transform.position.z) > 0.02f)
			yield return null;
		yield return new WaitForSeconds(.3f);
		target.SendMessage("push", punchtriptime);
		StartCoroutine(Punch(dist, punchtriptime));
	}

	public virtual IEnumerator Punch(float dist, float timing)
	{
		// The coucouing flag makes a Punch started during an active one return at once.
		if (coucouing == false)
		{
			coucouing = true;
			alreadymoving = true;
			bird.position = new Vector3(0, bird.position.y, bird.position.z);
			perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, bird.localPosition.x);
			float i = 0;
			// Bird local X and perch Z scale grow linearly from 0 to dist over timing, then snap
			// to dist because the last frame may stop short.
			while (i < timing)
			{
				float progress = i / timing;
				bird.localPosition = new Vector3(dist*progress, bird.localPosition.y, bird.localPosition.z);	
				perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, dist*progress);
				yield return null;
				i += Time.deltaTime;
			}
			bird.localPosition = new Vector3(dist, bird.localPosition.y, bird.localPosition.z);	
			perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, dist);
			source.PlayOneShot(bigCoucousound, 1f);
			birdObj.SendMessage("Swing");
			yield return new WaitForSeconds(punchpause);
			// Retraction mirrors the extension, counting time down from timing to 0, before the
			// rest offsets are restored.
			for (float j = timing; j > 0; j -= Time.deltaTime)
			{
				float progress = j / timing;
				bird.localPosition = new Vector3(dist*progress, bird.localPosition.y, bird.localPosition.z);	
				perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, dist*progress);
				yield return null;
			}
			bird.localPosition = new Vector3(offsetbird.x, bird.localPosition.y, bird.localPosition.z);	
			perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, offsetbird.z);	
			print("endedPush");
			targetwaiting--;
			// Gohome clears travelling on its first step, so the next queued target can begin
			// while this flag clears.
			StartCoroutine(Gohome());
			coucouing = false;
		}
	}

	public virtual IEnumerator FalsePunch(float dist, float timing)
	{
		// Takes a ticket from the counter the caller just raised. Each yield point checks it, so a
		// newer fake stroke takes over the bird and perch and this one stops without restoring
		// them.
		int myfpticket = fpwaiting;
		bird.position = new Vector3(0, bird.position.y, bird.position.z);
		perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, bird.localPosition.x);
		float i = 0;
		while (i < timing)
		{
			float progress = i / timing;
			bird.localPosition = new Vector3(dist*progress, bird.localPosition.y, bird.localPosition.z);	
			perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, dist*progress);
			if (myfpticket != fpwaiting) yield break;
			yield return null; 
			i += Time.deltaTime;
		}
		bird.localPosition = new Vector3(dist, bird.localPosition.y, bird.localPosition.z);	
		perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, dist);
		birdObj.SendMessage("Swing");
		yield return new WaitForSeconds(punchpause);
		if (myfpticket != fpwaiting) yield break;
		for (float j = timing; j > 0; j -= Time.deltaTime)
		{
			float progress = j / timing;
			bird.localPosition = new Vector3(dist*progress, bird.localPosition.y, bird.localPosition.z);	
			perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, dist*progress);
			if (myfpticket != fpwaiting) yield break;
			yield return null;
		}
		bird.localPosition = new Vector3(offsetbird.x, bird.localPosition.y, bird.localPosition.z);	
		perche.localScale = new Vector3(perche.localScale.x, perche.localScale.y, offsetbird.z);
		// Only a stroke that ran to the end gives its count back.
		fpwaiting--;
	}

	public virtual IEnumerator Gohome()
	{
		print("Gohomestart");
		float BckstartZ = transform.position.z;
		// These locals shadow the fields of the same names; the return is linear, not eased.
		float lat2go = coucourestZ - transform.position.z;
		float lateraltime = strafeConstant;
		float elapsedtime = 0;
		// Clearing this lets a waiting QueueTarget start; its GoPunch sets travelling again, which
		// aborts this return on the next frame.
		travelling = false;
		source.PlayOneShot(logHousesound, 1f);
		while (elapsedtime < lateraltime)
		{
			if (travelling) 
				yield break;
			elapsedtime += Time.deltaTime;
			float progress = elapsedtime / lateraltime;
			transform.position = new Vector3(transform.position.x, transform.position.y, BckstartZ + (progress * lat2go));
			yield return null;
		}
		transform.position = new Vector3( transform.position.x, transform.position.y, coucourestZ );
		alreadymoving = false;
		print("Gohomedone");
	}

	public virtual void Cuckblock()
	{
		print("Cuckblocked");
		cbTgt.SendMessage("Cuckblocked", cbTgtLine);
		fpwaiting++;
		StartCoroutine(FalsePunch(0.35f + (0.35f*cbTgtLine), 0.02f + (cbTgtLine*0.03f)));
		source.PlayOneShot(bigCoucousound, 1f);
	}

	public virtual void CuckblockNewTgt(Transform cbtgt)
	{
		cbTgt = cbtgt;
		// The line index is the target's world X in steps of 0.35, e.g. x 0.8 gives 2.
		cbTgtLine = Mathf.FloorToInt(cbtgt.position.x / .35f);
		print("new cuckblock target: " + cbtgt.name + " line " + cbTgtLine);
	}

	public virtual IEnumerator RYouDone()
	{
		// Polls every 0.05 s until every queued punch has finished, then reports to the parent and
		// to grid.
		while (targetwaiting != 0)
			yield return new WaitForSeconds(.05f);
		transform.parent.SendMessage("ImDone");
		grid.SendMessage("RYouDone");
	}

	public virtual void Update()
	{
	}
}
