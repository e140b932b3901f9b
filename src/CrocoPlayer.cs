/*
 * Drives a legacy Animation component. Start sets each clip's wrap mode, turns the two bend clips
 * into always-on additive layers and then plays the sitting pose. Update scrubs those bend clips
 * every frame from lean, while the public play methods crossfade to a base clip and switchanim
 * chooses a clip by index.
 */
using System;
using UnityEngine;

[Serializable]
public class CrocoPlayer : MonoBehaviour
{
	public float speed = 1f;
	private Animation anim;
	private bool go;
	private int switchtick;
	
	public Transform tete;
	public float lean;

	// Use this for initialization
	public virtual void Start ()
	{
			anim = GetComponent<Animation>();
		anim["skinpose"].wrapMode = WrapMode.Once;
		anim["walk"].wrapMode = WrapMode.Loop;
		anim["push"].wrapMode = WrapMode.Once;
		anim["chomp"].wrapMode = WrapMode.Once;
		anim["sitpose"].wrapMode = WrapMode.Once;
		anim["bendL"].wrapMode = WrapMode.ClampForever;
		anim["bendR"].wrapMode = WrapMode.ClampForever;
		// The bend clips sit on layer 10, additive, enabled and at full weight, so they stack on
		// whichever base clip is playing; ClampForever holds their last frame instead of stopping.
		anim["bendL"].layer = 10;
		anim["bendR"].layer = 10;
		anim["bendL"].blendMode = AnimationBlendMode.Additive;
		anim["bendR"].blendMode = AnimationBlendMode.Additive;
		anim["bendL"].enabled = true;
		anim["bendR"].enabled = true;
		anim["bendL"].weight = 1;
		anim["bendR"].weight = 1;
		anim.Play("sitpose");
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// Setting normalizedTime directly makes lean a pose position rather than playback speed;
		// bendL gets the negated value, so lean 0.5 sets bendR to 0.5 and bendL to -0.5.
		anim["bendL"].normalizedTime = -lean;
		anim["bendR"].normalizedTime = lean;
	}
	
		public virtual void playwalk ()
	{
		anim.CrossFade("walk", 0.1f);
		}
		
	public virtual void playtail ()
		{
			anim.CrossFade("queue", 0.2f);
	}
	
	public virtual void playsit ()
		{
			anim.CrossFade("sitpose", 0.2f);
	}
	
	
	public virtual void playpush ()
	{
			anim.CrossFade("push", 0.1f);
	}
	
		public virtual void switchanim (int number)
	{
			// number % 7 lies in 0..6 for non-negative input; a negative number gives a negative
			// remainder and lands on skinpose.
			int switcher = Mathf.FloorToInt(number % 7);
			// For example, number 9 gives 9 % 7 = 2 and plays "queue", and 13 gives 6 and plays
			// "sitpose".
			switch(switcher){
			
			case 6:

			    anim.Play("sitpose");
				break;
			case 5:
			    anim.Play("bendR");
			    break;

			    case 4:
			    anim.Play("bendL");
			    break;
			    
			    case 3:

				anim.Play("push");
				break;

			    case 2:
			    anim.Play("queue");
			    break;

			    case 1:
			    anim.Play("chomp");
			    break;
			    
			    case 0:
			    anim.Play("walk");
			    break;
			    
			    
			    default:
			    anim.Play("skinpose");
			    break;
			}
			
			print("played anim " + switcher);
	}
}
