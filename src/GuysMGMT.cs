/*
 * Coordinates three characters, a crocodile and two sign panels. While cycleidle is set, idle
 * coroutines fire randomly timed drinks, scratches, eats or honks and plane runs, each gated by
 * mute flags and shared state (showing, avioning, crocorepos). Sign routines choose pose indices
 * from counters that cycle through fixed ranges and send them to the panels with SendMessage.
 * signQueue keeps Guy1's signs from overlapping Guy3's. Start must run first, since every other
 * method uses the cached character scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuysMGMT : MonoBehaviour
{
	public GameObject guy1;
	public GameObject guy2;
	public GameObject guy3;
	public Transform panneauGuy1;
	/// <summary>
	/// Nice poses cycle from 0 up to and including this index.
	/// </summary>
	public int cycleNiceMaxIndx = 8;
	public Transform panneauGuy3;
	/// <summary>
	/// Miss poses cycle from 0 to 15; close poses use 16 (this value plus one) up to
	/// cycleCloseMaxIndx.
	/// </summary>
	public int cycleMissMaxIndx = 15;
	public int cycleCloseMaxIndx = 23;
	public Transform guy2Drapeau;
	public Transform croco;
	/// <summary>
	/// Drink and scratch delays add 0 to the variance; plane and eat delays spread the variance on
	/// both sides of the base.
	/// </summary>
	public float drinkfreq = 10f;
	public float drinkvar = 8f;
	public float grattefreq = 10f;
	public float grattevar = 8f;
	public float avionfreq = 90f;
	public float avionvar = 30f;
	public float eatfreq = 90f;
	public float eatvar = 30f;
	[Range(0f, 1f)]
	public float eathonkratio = 0.6f;
	public bool cycleidle = false;
	private Guy1Player guy1script;
	private Guy2Player guy2script;
	private Guy3Player guy3script;
	/// <summary>
	/// True while Guy3's sign is shown; RoutineDrink and RYouDone wait on it.
	/// </summary>
	private bool showing = false;
	private bool muted1 = false;
	private bool muted2 = false;
	private bool muted3 = false;
	private bool mutedavion = false;
	private bool avioning = false;
	private bool crocorepos = true;
	/// <summary>
	/// Flipped by RYouDone; it decides which of miss poses 8 and 9 is shown.
	/// </summary>
	private bool redTurn = true;
	private int countMisses = 0;
	private int countCloses = 0;
	private int countNices = 0;
	/// <summary>
	/// Number of signs running or claimed; QueueSign waits for it to reach zero.
	/// </summary>
	private int signQueue = 0;
	
	public virtual void Start ()
	{
		this.guy1script = this.guy1.GetComponent<Guy1Player>();
		this.guy2script = this.guy2.GetComponent<Guy2Player>();
		this.guy3script = this.guy3.GetComponent<Guy3Player>();
		this.redTurn = true;
		// Close poses start just past the miss range.
		this.countCloses = this.cycleMissMaxIndx + 1;
	}
	
	public virtual void StartIdleRoutines ()
	{
		this.cycleidle = true;
		this.StartCoroutine(this.RoutineDrink());
		this.StartCoroutine(this.RoutineGratte());
		this.StartCoroutine(this.RoutineEat());
		this.StartCoroutine(this.startAvRoutine());
	}
	
	public virtual void StopIdleRoutines ()
	{
		// This stops every coroutine started through this component, including character
		// coroutines such as Drink or PlayHonk.
		this.StopAllCoroutines();
		this.cycleidle = false;
	}
	
	public virtual void ResetMNGR ()
	{
		// Coroutines are stopped before ResetMe so none of them can change a flag after it has
		// been reset. They restart only while the idle cycle is on.
		this.StopAllCoroutines();
		this.ResetMe();
		if (!this.cycleidle) return;
		this.StartCoroutine(this.RoutineDrink());
		this.StartCoroutine(this.RoutineGratte());
		this.StartCoroutine(this.RoutineEat());
		this.StartCoroutine(this.startAvRoutine());
	}
	
	public virtual void ResetMe ()
	{
		this.showing = false;
		this.muted1 = false;
		this.muted3 = false;
		this.muted2 = false;
		this.mutedavion = false;
		this.avioning = false;
		this.redTurn = true;
		this.guy3script.DefaultPose();
		this.guy2script.DefaultPose();
		this.guy1script.DefaultPose();
		this.countMisses = 0;
		this.countCloses = this.cycleMissMaxIndx + 1;
		this.countNices = 0;
		this.signQueue = 0;
	}
	
	public virtual IEnumerator startAvRoutine ()
	{
		// With the defaults, 90 ± 30 gives a first wait of 60 to 120 s before the plane loop
		// starts.
		float delay = this.avionfreq + UnityEngine.Random.Range(- this.avionvar, this.avionvar);
		yield return new WaitForSeconds(delay);
		this.StartCoroutine(this.RoutineAvion());
	}
	
	public virtual IEnumerator RoutineDrink ()
	{
		while (this.cycleidle)
		{
			// While muted or showing, this rechecks every 0.1 s. A drink is still started even if
			// a sign comes up during the wait; Drink itself then skips.
			if (!this.muted3 && !this.showing)
			{
				float delay = this.drinkfreq + UnityEngine.Random.Range(0f, this.drinkvar);
				yield return new WaitForSeconds(delay);
				this.StartCoroutine(this.guy3script.Drink());
				continue;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual IEnumerator RoutineAvion ()
	{
		while (this.cycleidle)
		{
			// Runs only while the crocodile rests. The crocodile is held still for 5.5 s and
			// chomps at 4.15 s; avioning blocks scratching for 4.5 s.
			if (!this.mutedavion && this.crocorepos)
			{
				this.avioning = true;
				this.croco.SendMessage("KeepStill", 5.5f);
				this.guy2script.PlayAvion();
				this.croco.SendMessage("chompYellow", 4.15f);
				yield return new WaitForSeconds(4.5f);
				this.avioning = false;
				float delay = this.avionfreq + UnityEngine.Random.Range(- this.avionvar, this.avionvar);
				yield return new WaitForSeconds(delay);
				continue;
			}
			// When blocked, the loop waits a full avionfreq before checking again.
			yield return new WaitForSeconds(this.avionfreq);
		}
	}
	
	public virtual IEnumerator RoutineGratte ()
	{
		while (this.cycleidle)
		{
			if (!this.muted2)
			{
				float delay = this.grattefreq + UnityEngine.Random.Range(0f, this.grattevar);
				yield return new WaitForSeconds(delay);
				if (!this.avioning)
				{
					this.guy2script.PlayGratte();
				}
				continue;
			}
			yield return new WaitForSeconds(this.grattefreq);
		}
	}
	
	public virtual IEnumerator RoutineEat ()
	{
		while (this.cycleidle)
		{
			if (!this.muted1)
			{
				float delay = this.eatfreq + UnityEngine.Random.Range(- this.eatvar, this.eatvar);
				// The eat-or-honk choice is drawn before the wait, so a later change to
				// eathonkratio does not affect a pending action.
				float eatorhonk = UnityEngine.Random.value;
				yield return new WaitForSeconds(delay);
				if (eatorhonk > this.eathonkratio)
				{
					this.StartCoroutine(this.guy1script.PlayHonk());
				}
				else
				{
					this.StartCoroutine(this.guy1script.PlayEat());
				}
				continue;
			}
			yield return new WaitForSeconds(this.eatfreq);
		}
	}
	
	public virtual void MuteGuy3 ()
	{
		this.guy3script.DefaultPose();
		this.muted3 = true;
	}
	
	public virtual void MuteAvion ()
	{
		this.mutedavion = true;
	}
	
	public virtual void UnmuteAvion ()
	{
		this.mutedavion = false;
	}
	
	public virtual IEnumerator Guy3WinSign (float delay)
	{
		// This mute lasts until ResetMe, so idle drinks and further Guy3 signs stop.
		this.muted3 = true;
		yield return new WaitForSeconds(delay);
		this.StartCoroutine(this.guy3script.ShowSignSmll());
	}
	
	public virtual IEnumerator Guy3ShowSign (bool missed)
	{
		if (!this.muted3)
		{
			this.showing = true;
			this.signQueue++;
			yield return new WaitForSeconds(0.2f);
			if (missed)
			{
				// Trace with countMisses at 8: on a red turn pose 8 is shown and the next index
				// becomes 10. Otherwise the index becomes 9, pose 9 is shown, and the next index
				// is again 10.
				if (this.countMisses == 8 && !this.redTurn)
				{
					this.countMisses++;
				}
				this.panneauGuy3.SendMessage("ShowPose", this.countMisses);
				if (this.countMisses == 8)
				{
					this.countMisses++;
				}
				// At 15, 16 > 15 wraps the counter to 0.
				if (this.countMisses + 1 > this.cycleMissMaxIndx)
				{
					this.countMisses = 0;
				}
				else
				{
					this.countMisses++;
				}
			}
			else
			{
				this.panneauGuy3.SendMessage("ShowPose", this.countCloses);
				// At 23, the counter wraps back to 16, the first close pose.
				if (this.countCloses + 1 > this.cycleCloseMaxIndx)
				{
					this.countCloses = this.cycleMissMaxIndx + 1;
				}
				else
				{
					this.countCloses++;
				}
			}
			this.StartCoroutine(this.guy3script.ShowSign());
			yield return new WaitForSeconds(1.5f);
			this.StartCoroutine(this.guy3script.HideSign());
			// showing clears as soon as the reverse play starts, about 1 s before Guy3's isshowing
			// clears.
			this.showing = false;
			this.signQueue--;
		}
	}
	
	public virtual void Guy2PlayFlagRed ()
	{
		// false is passed for red and true for blue; the double flag also passes false.
		this.guy2Drapeau.SendMessage("ZeroOrPoint", false);
		this.guy2script.PlayDrapeau();
	}
	
	public virtual void Guy2PlayFlagBlue ()
	{
		this.guy2Drapeau.SendMessage("ZeroOrPoint", true);
		this.guy2script.PlayDrapeau();
	}
	
	public virtual void Guy2PlayFlagRedBlue ()
	{
		this.guy2Drapeau.SendMessage("ZeroOrPoint", false);
		this.guy2script.PlayDrapeauDouble();
	}
	
	public virtual IEnumerator QueueSign (int what2say)
	{
		// Polls every 0.2 s. The slot is claimed here and released at the end of Guy1SayNice. Any
		// value of zero or below is treated as 0.
		while (this.signQueue > 0)
		{
			yield return new WaitForSeconds(0.2f);
		}
		this.signQueue++;
		if (what2say > 0)
		{
			this.StartCoroutine(this.Guy1SayNice(what2say));
		}
		else
		{
			this.StartCoroutine(this.Guy1SayNice(0));
		}
	}
	
	public virtual IEnumerator Guy1SayNice (int signtype)
	{
		if (!this.muted1)
		{
			// Sign types 1 to 4 show fixed poses 9 to 12. Type 0 and any other value show the
			// cycling nice pose, which wraps from 8 to 0.
			if (signtype == 4)
			{
				this.panneauGuy1.SendMessage("ShowPose", 12);
			}
			else
			{
				if (signtype == 3)
				{
					this.panneauGuy1.SendMessage("ShowPose", 11);
				}
				else
				{
					if (signtype == 2)
					{
						this.panneauGuy1.SendMessage("ShowPose", 10);
					}
					else
					{
						if (signtype == 1)
						{
							this.panneauGuy1.SendMessage("ShowPose", 9);
						}
						else
						{
							if (signtype == 0)
							{
								this.panneauGuy1.SendMessage("ShowPose", this.countNices);
								if (this.countNices + 1 > this.cycleNiceMaxIndx)
								{
									this.countNices = 0;
								}
								else
								{
									this.countNices++;
								}
							}
							else
							{
								this.panneauGuy1.SendMessage("ShowPose", this.countNices);
								if (this.countNices + 1 > this.cycleNiceMaxIndx)
								{
									this.countNices = 0;
								}
								else
								{
									this.countNices++;
								}
							}
						}
					}
				}
			}
			this.guy1script.ShowSmllSign();
			yield return new WaitForSeconds(1.5f);
			this.StartCoroutine(this.guy1script.HideSign());
			yield return new WaitForSeconds(1f);
		}
		// Released even when muted, so queued signs are never blocked forever.
		this.signQueue--;
	}
	
	public virtual void CrocoDort ()
	{
		this.crocorepos = true;
	}
	
	public virtual void CrocoWalk ()
	{
		this.crocorepos = false;
	}
	
	public virtual IEnumerator RYouDone ()
	{
		while (this.showing)
		{
			yield return new WaitForSeconds(0.05f);
		}
		// Requires a parent transform; it reports only after any Guy3 sign has dropped.
		this.transform.parent.SendMessage("ImDone");
		this.redTurn = !this.redTurn;
	}
	
	public virtual void Update ()
	{
	}
}
