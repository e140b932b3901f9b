/*
 * Drives one character's idle animations and their sounds. The honk and eat routines only start
 * when nothing is animating. The muteroutine flag holds them back while the small sign is up.
 * Click is debounced for half a second and, in debug mode, steps through the animations one per
 * click.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Guy1Player : MonoBehaviour
{
    public bool debugAnim = false;
    public AudioClip smllsignsound;
    public AudioClip pouicsound;
    public AudioClip crispsound;
    private Animation anim;
    private AudioSource source;
    private int switchtick = 0;
    private bool resulting;
    private bool muteroutine;
    public virtual void Awake ()
    {
        source = GetComponent<AudioSource>();
    }
    // Use this for initialization
    public virtual void Start ()
    {
        anim = GetComponent<Animation>();
        anim["ShowSign"].wrapMode = WrapMode.Once;
        anim["eat"].wrapMode = WrapMode.Once;
        anim["klaxonne"].wrapMode = WrapMode.Once;
        anim["klaxonneshort"].wrapMode = WrapMode.Once;
        anim["klaxonneloop"].wrapMode = WrapMode.Loop;
    }

	public void DefaultPose(){
		muteroutine = false;
	}
    public void ShowSmllSign(){
		// muteroutine blocks new idle honks or eats, and their pending sounds, until the sign is
		// hidden again.
		muteroutine = true;
        anim["ShowSign"].normalizedTime = 0;
        anim["ShowSign"].speed = 1;
		source.PlayOneShot(smllsignsound, 1);
        anim.Play("ShowSign");

    }
    /// <summary>
    /// Plays ShowSign backwards from near its end to lower the sign. After a second it restores
    /// forward speed so the next ShowSmllSign plays normally, and frees the idle routines.
    /// </summary>
    public IEnumerator HideSign(){
        anim["ShowSign"].normalizedTime = 0.95f;
        anim["ShowSign"].speed = -1;
        anim.Play("ShowSign");
        yield return new WaitForSeconds(1);
        anim["ShowSign"].speed = 1;
		muteroutine = false;
    }

    /// <summary>
    /// Waiting 0.7 seconds puts the sound on the honk. The second muteroutine check drops the sound
    /// if a sign went up during the wait.
    /// </summary>
    public IEnumerator PlayHonk(){
        if(!anim.isPlaying && !debugAnim && !muteroutine){
            anim.Play("klaxonne");
            yield return new WaitForSeconds(0.7f);
			if(!muteroutine)
            	source.PlayOneShot(pouicsound,1);
        }
    }
    public IEnumerator PlayEat(){
        if(!anim.isPlaying && !debugAnim && !muteroutine){
            anim.Play("eat");
            yield return new WaitForSeconds(0.7f);
			if(!muteroutine)
            	source.PlayOneShot(crispsound,1);
        }
    }
    public void Activate(){
    }
    public void Deactivate(){

    }
    /// <summary>
    /// The resulting flag makes clicks within 0.5 seconds of each other do nothing.
    /// </summary>
    public IEnumerator Click(){
        if(resulting) yield break;
        resulting = true;
        if(debugAnim){
            switchanim(switchtick);
            switchtick++;
        }
        yield return new WaitForSeconds(0.5f);
        resulting = false;
    }

    /// <summary>
    /// Steps through the six debug poses by the remainder: click tick 7 gives 1, which shows the
    /// sign, and tick 8 gives 2, which hides it.
    /// </summary>
    public void switchanim(int number){
        int animnum = Mathf.FloorToInt(number%6);
        switch (animnum){
        case 5:
            anim.Play("klaxonneloop");
            break;
        case 4:
            anim.Play("Defaultpose");
            break;
        case 3:
            anim.Play("klaxonne");
            break;
        case 2:
            StartCoroutine(HideSign());
            break;
        case 1:
            ShowSmllSign();
            break;
        case 0:
            anim.Play("eat");
            break;
        default:
            anim.Play("eat");
            break;
        }
        print("played anim " + number % 6);
    }

    // Update is called once per frame
    public virtual void Update ()
    {
    }
}
