/*
 * Drives a second character's animations. It has a sleeping pose (DodoPose), scratching, a plane
 * move with a delayed sound, and single and double flag waves that loop after their intro.
 * DodoPose's speed is flipped to play it in reverse, so the routines set it back to forward before
 * using it. Click is debounced, and in debug mode it cycles through six poses.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Guy2Player : MonoBehaviour
{
    public bool debugAnim = false;
    private Animation anim;
    private int switchtick;
    private bool resulting;
    private AudioSource source;
    public Guy2Player ()
    {
        // Starting the debug counter at 2 makes the first debug click play Gratte.
        switchtick = 2;
    }
    public virtual void Awake ()
    {
        source = GetComponent<AudioSource>();
    }
    // Use this for initialization
    public virtual void Start ()
    {
        anim = GetComponent<Animation>();
        anim["DodoPose"].wrapMode = WrapMode.Once;
        anim["Avion"].wrapMode = WrapMode.Once;
        anim["Gratte"].wrapMode = WrapMode.Once;
        anim["Drapeau"].wrapMode = WrapMode.Once;
        anim["DrapeauLoop"].wrapMode = WrapMode.Loop;
        anim["Drapeaudouble"].wrapMode = WrapMode.Once;
        anim["DrapeaudoubleLoop"].wrapMode = WrapMode.Loop;
    }
    /// <summary>
    /// Both clips are queued, so the flag waits for whatever is playing to end and then loops.
    /// </summary>
    public void PlayDrapeau(){
        anim.PlayQueued("Drapeau");
        anim.PlayQueued("DrapeauLoop");
    }
    public void PlayDrapeauDouble(){
        anim.Play("Drapeaudouble");
        anim.PlayQueued("DrapeaudoubleLoop");
    }
    /// <summary>
    /// Reversing DodoPose from almost its start settles the character at the clip's first frame.
    /// This leaves the speed at -1 until PlayAvion or switchanim sets it back.
    /// </summary>
    public void DefaultPose(){
        anim.Stop();
        anim["DodoPose"].normalizedTime = 0.01f;
        anim["DodoPose"].speed = -1;
        anim.Play("DodoPose");
    }
    public void PlayGratte(){
        if(!anim.isPlaying && !debugAnim)
            anim.Play("Gratte");
    }
    public void PlayAvion(){
        if(!debugAnim){
            anim.Play("Avion");
            // The AudioSource's own clip starts half a second into the plane move. DodoPose is
            // then queued forward so the character ends asleep.
            source.PlayDelayed(0.5f);
            anim["DodoPose"].speed = 1;
            anim.PlayQueued("DodoPose");
        }
    }
    public void Activate(){
    }
    public void Deactivate(){

    }
    /// <summary>
    /// The resulting flag ignores clicks for 0.5 seconds after an accepted one.
    /// </summary>
    public IEnumerator Click(){
        if(resulting) yield break;
        resulting = true;
        if(debugAnim){
            StartCoroutine(switchanim(switchtick));
            switchtick++;
        }
        yield return new WaitForSeconds(0.5f);
        resulting = false;
    }

    public IEnumerator switchanim(int number){
        int animnum = Mathf.FloorToInt(number%6);
        // Resets the speed that DefaultPose may have left reversed, so the DodoPose cases play
        // forward.
        anim["DodoPose"].speed = 1;
        switch (animnum){
        case 5:
            anim.Stop();
            anim.Play("Drapeaudouble");
            anim.PlayQueued("DrapeaudoubleLoop");
            break;
        case 4:
            anim.Stop();
            // Case 4 plays the flag intro backwards from 40 percent to lower the flag. After 0.7
            // seconds it restores forward speed for the next wave.
            anim["Drapeau"].normalizedTime = 0.4f;
            anim["Drapeau"].speed = -1;
            anim.Play("Drapeau");
            yield return new WaitForSeconds(0.7f);
            anim["Drapeau"].speed = 1;
            break;
        case 3:
            anim.Stop();
            anim.Play("Drapeau");
            anim.PlayQueued("DrapeauLoop");
            break;
        case 2:
            anim.Play("Gratte");
            break;
        case 1:
            anim.Play("DodoPose");
            break;
        case 0:
            anim.Stop();
            anim.Play("DodoPose");
            break;
        default:
            anim.Play("DodoPose");
            break;
        }
        print("played anim " + number % 6);
    }

    // Update is called once per frame
    public virtual void Update ()
    {
    }
}
