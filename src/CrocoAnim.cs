/*
 * Drives an Animator through three parameters: the integer myanim (0 from playsit, 1 from
 * playwalk, 2 from playpush), the bool queueB, and the integer chompstate (0, 1 or 2). Other
 * components call the public methods directly. The public bools act as one-shot Inspector switches
 * that Update applies and then clears.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class CrocoAnim : MonoBehaviour
{
    public float speed = 1;
    public int myanim;
    public float lean;
    
    public bool walk;
    public bool stop;
    public bool queueOn;
    public bool queueOff;
    public bool chompOn;
    public bool chompOff;

    public bool open;
    
    private Animator myanimator;

    private bool go;

    private int switchtick;

	public virtual void Awake () {

        // Every method below assumes an Animator on the same GameObject, fetched here.
        myanimator = GetComponent<Animator>();
	
	}

    public virtual void Start()
    {
    }

    public virtual IEnumerator openmouth(float delay)
    {
        // Waits delay seconds, then sets chompstate 1, a value no other member sets.
        yield return new WaitForSeconds(delay);
        myanimator.SetInteger("chompstate", 1);
    }

	public virtual void playwalk()
    {
        myanimator.SetInteger("myanim", 1);
    }

    public virtual void playtail()
    {
        myanimator.SetBool("queueB", true);
    }

    public virtual void stoptail()
    {
        myanimator.SetBool("queueB", false);
    }

    public virtual void playchomp()
    {
        myanimator.SetInteger("chompstate", 2);
    }

    public virtual void stopchomp()
    {
        myanimator.SetInteger("chompstate", 0);
    }

    public virtual void playsit()
    {
        myanimator.SetInteger("myanim", 0);
    }

    public virtual void playpush()
    {
        // The tail bool is cleared together with the switch to myanim 2.
        myanimator.SetBool("queueB", false);
        myanimator.SetInteger("myanim", 2);
    }

    public virtual void switchanim(int number)
    {
        // Only logs the index wrapped into 0–3, e.g. 6 gives 2; the Animator is not touched.
        print("played anim " + (number % 4));
    }

	public virtual void Update () {
        // Each flag is cleared after use, so the parameter is set once rather than every frame. If
        // both flags of a pair are set in the same frame, the later check wins, e.g. walk and stop
        // together leave myanim at 0.
        if (walk)
        {
            myanimator.SetInteger("myanim", 1);
            walk = false;
        }
        if (stop)
        {
            myanimator.SetInteger("myanim", 0);
            stop = false;
        }
        if (queueOn)
        {
            myanimator.SetBool("queueB", true);
            queueOn = false;
        }
        if (queueOff)
        {
            myanimator.SetBool("queueB", false);
            queueOff = false;
        }
        if (chompOn)
        {
            myanimator.SetInteger("chompstate",2);
            chompOn = false;
        }
        if (chompOff)
        {
            myanimator.SetInteger("chompstate",0);
            chompOff = false;
        }
	}
}
