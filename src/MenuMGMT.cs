/*
 * Drives a menu screen's timed presentation: an intro clip, then repeated "boucle" and "freeze"
 * animation clips, menu music, background color transitions on a shared material, and per-frame
 * snapping of three animated transforms. StartMenuAnim sets the first background colors and starts
 * two coroutines. RoutineLoop restarts music and PlayLoopOnce every looptime seconds. PlayLoopOnce
 * queues the clip sequence and fires ChangeBGColor at fixed delays. StopMenuAnim fades the music
 * and ends everything. The animlooping flag is shared: it keeps RoutineLoop from running twice and
 * cancels pending color changes once cleared.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class MenuMGMT : MonoBehaviour
{
    public Transform sil1;
    public Transform sil2;
    public Transform sil3;
    public Transform BGPlane1;

    public float swapTime = 7.2f;
    public Color[] colorSet;
    /// <summary>
    /// Start index of the next color pair in colorSet; each ChangeBGColor advances it by 2.
    /// </summary>
    private int colorchanged;

    /// <summary>
    /// Current step of RunBoucle; that loop runs while this is positive, and StopMenuAnim sets it
    /// to -2 to end it.
    /// </summary>
    private int stateboucle = 1;

    private Animation anim;
    private Renderer rendBG;
    private AudioSource zicmenu;
    /// <summary>
    /// True while a RoutineLoop timer is active; also gates PlayLoopOnce's color changes.
    /// </summary>
    private bool animlooping;
    /// <summary>
    /// Seconds left before RoutineLoop restarts; a second RoutineLoop call resets it instead of
    /// starting another timer.
    /// </summary>
    private float countdown = 10;

    public void Start()
    {
        zicmenu = GetComponent<AudioSource>();
        rendBG = BGPlane1.GetComponent<Renderer>();
        anim = GetComponent<Animation>();
        // Each named clip must exist on the Animation component. Setting Once means a clip never
        // repeats by itself, so every repetition comes from an explicit PlayQueued call.
        anim["boucle"].wrapMode = WrapMode.Once;
        anim["freeze"].wrapMode = WrapMode.Once;
        anim["titreintro"].wrapMode = WrapMode.Once;
    }

    public IEnumerator StopMenuAnim()
    {
        // The 0.5 s fade finishes inside the 1 s wait, so the music is already stopped when state
        // is reset below.
        StartCoroutine(fademusicout(0.5f));
        yield return new WaitForSeconds(1);
        stateboucle = -2;
        anim.Stop();
        // Restores full volume after the fade so the next zicmenu.Play starts audible.
        zicmenu.volume = 1;
        animlooping = false;
        // Runs last because it also ends this coroutine; it stops any running RoutineLoop,
        // PlayLoopOnce, RunBoucle and ChangeBGColor.
        StopAllCoroutines();
    }

    public IEnumerator RunBoucle()
    {
        // Steps are tested from 17 down to 1, so an incremented state is already past the
        // remaining checks and each pass runs one step. The exception is step 17, which resets to
        // 1 so step 1 also runs in that pass. Steps 2-5 and 10-13 also change the background.
        while (stateboucle > 0)
        {
            if (stateboucle == 17)
            {
                anim.PlayQueued("freeze");
                print("13>1, freeze4>freezefinal. LOOPED @" + Time.time);
                yield return new WaitForSeconds(8);
                GetComponent<AudioSource>().Stop();
                print("music go @" + Time.time);
                GetComponent<AudioSource>().Play();
                yield return new WaitForSeconds(3f);
                stateboucle = 1;
            }
            if (stateboucle == 16)
            {
                anim.PlayQueued("freeze");
                print("16>17, freeze3>freeze4 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 15)
            {
                anim.PlayQueued("freeze");
                print("15>16, freeze2>freeze3 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 14)
            {
                anim.PlayQueued("freeze");
                print("14>15, freeze1>freeze2 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 13)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("freeze");
                print("13>14, boucle4>freeze1 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 12)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("boucle");
                print("12>13, boucle3>boucle4 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 11)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("boucle");
                print("11>12, boucle2>boucle3 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 10)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("boucle");
                print("10>11, boucle1>boucle2 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 9)
            {
                anim.PlayQueued("boucle");
                print("9>10, freeze4>boucle1 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 8)
            {
                anim.PlayQueued("freeze");
                print("8>9, freeze3>freeze4 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 7)
            {
                anim.PlayQueued("freeze");
                print("7>8, freeze2>freeze3 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 6)
            {
                anim.PlayQueued("freeze");
                print("6>7, freeze1>freeze2 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 5)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("freeze");
                print("5>6, boucle4>freeze1 @" + Time.time);
                yield return new WaitForSeconds(0.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 4)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("boucle");
                print("4>5, boucle3>boucle4 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 3)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("boucle");
                print("3>4, boucle2>boucle3 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 2)
            {
                StartCoroutine(ChangeBGColor());
                anim.PlayQueued("boucle");
                print("2>3, boucle1>boucle2 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
            if (stateboucle == 1)
            {
                anim.PlayQueued("boucle");
                print("1>2, intro>boucle1 @" + Time.time);
                yield return new WaitForSeconds(10.2f);
                stateboucle = stateboucle + 1;
            }
        }
    }

    /// <summary>
    /// After a 3.2 s wait it stops the current clip and queues 4 boucle, 4 freeze, 4 boucle, 4
    /// freeze, one per frame. It then schedules eight background changes.
    /// </summary>
    public IEnumerator PlayLoopOnce()
    {
        yield return new WaitForSeconds(3.2f);
        anim.Stop();
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("boucle");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("freeze");
        yield return null;
        anim.PlayQueued("freeze");
        // The waits total 85.6 s after the 3.2 s lead-in, so the last change fires about 88.8 s
        // in, before RoutineLoop's 93 s restart. Each change is skipped, and the coroutine ends,
        // once animlooping is false.
        yield return new WaitForSeconds(9.7f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(10.7f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(10.2f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(12.2f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(12.2f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(10.2f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(10.2f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
        yield return new WaitForSeconds(10.2f);
        if (animlooping) StartCoroutine(ChangeBGColor()); else yield break;
    }

    public IEnumerator fademusicout(float fadetime)
    {
        if (fadetime > 0)
        {
            // Volume falls linearly from 1 toward 0, whatever it was before. With fadetime 0.5, at
            // i = 0.25 it is 0.5. A fadetime of zero or less skips straight to Stop.
            for (float i = fadetime; i > 0; i -= Time.deltaTime)
            {
                float progress = i / fadetime;
                zicmenu.volume = progress;
                yield return null;
            }
        }
        zicmenu.Stop();
    }

    public IEnumerator RoutineLoop(float looptime)
    {
        print("new titre routineloop: " + looptime + "sec.");
        // Only one timer runs: a repeat call just resets countdown to looptime and returns.
        if (animlooping) { countdown = looptime; yield break; }
        else
        {
            animlooping = true; }
        countdown = looptime;
        // Counts down in 0.5 s waits, so 93 s takes 186 iterations. StopMenuAnim clearing
        // animlooping ends the loop at the next check.
        while (countdown > 0)
        {
            countdown -= 0.5f;

            yield return new WaitForSeconds(0.5f);
            if (!animlooping) { print("cancelled routine titre"); yield break; }
        }
        // Restarts the music from the beginning for the new cycle.
        zicmenu.Stop();
        zicmenu.Play();
        StartCoroutine(PlayLoopOnce());
        // Cleared before the recursive call so the new RoutineLoop takes the start branch, not the
        // reset-and-return branch. StartCoroutine runs it up to its first wait, so animlooping is
        // true again at once.
        animlooping = false;
        StartCoroutine(RoutineLoop(looptime));
        print("titre looped routineout");

    }
    public void initBGColor()
    {
        // With fewer than two colors the material keeps its colors, but colorchanged is still set
        // to 2.
        if (colorSet.Length > 1)
        {
            rendBG.sharedMaterial.SetFloat("_OffsetDiag", 0);
            rendBG.sharedMaterial.SetColor("_MainCol1", colorSet[0]);
            rendBG.sharedMaterial.SetColor("_MainCol2", colorSet[1]);
        }
        colorchanged = 2;
    }
    /// <summary>
    /// After 0.45 s it loads the next pair into _AltCol1/_AltCol2. It then sweeps _OffsetDiag from
    /// 0 toward 1 over 0.6 s and copies the pair into the main colors, resetting the offset so the
    /// picture does not jump. The material is the shared one, so every renderer using it changes
    /// too.
    /// </summary>
    public IEnumerator ChangeBGColor()
    {
        yield return new WaitForSeconds(0.45f);
        if (colorSet.Length > 1)
        {
            // Wraps once a full pair no longer fits. With five colors: init uses (0,1) and sets 2,
            // the next change uses (2,3) and sets 4, and since 4 + 1 >= 5 the following change
            // uses (0,1) again.
            if (colorchanged + 1 >= colorSet.Length)
            {
                print("colorloop");
                colorchanged = 0;
            }
            rendBG.sharedMaterial.SetFloat("_OffsetDiag", 0);
            rendBG.sharedMaterial.SetColor("_AltCol1", colorSet[colorchanged]);
            rendBG.sharedMaterial.SetColor("_AltCol2", colorSet[colorchanged + 1]);
            for (float i = 0; i < 0.6f; i += Time.deltaTime)
            {
                float progress = i / 0.6f;
                rendBG.sharedMaterial.SetFloat("_OffsetDiag", progress);
                yield return null;
            }
            rendBG.sharedMaterial.SetColor("_MainCol1", colorSet[colorchanged]);
            rendBG.sharedMaterial.SetColor("_MainCol2", colorSet[colorchanged + 1]);
            rendBG.sharedMaterial.SetFloat("_OffsetDiag", 0);
            colorchanged = colorchanged + 2;
            print("BGchanged when boucle =" + stateboucle);
        }
        else print("array couleur trop petite");
    }
    public void StartMenuAnim()
    {
        // Reset here, though initBGColor overwrites it with 2 after applying pair (0,1).
        colorchanged = 0;
        initBGColor();
        // Started before the intro plays, so the first 93 s cycle counts from the menu start.
        StartCoroutine(RoutineLoop(93f));
        anim.Play("titreintro");
        zicmenu.volume = 1;
        zicmenu.Play();
        stateboucle = 1;
        // The intro plays during PlayLoopOnce's 3.2 s wait, which then stops it and queues the
        // loop clips.
        StartCoroutine(PlayLoopOnce());
    }

    public void Update()
    {

    }
    /// <summary>
    /// Runs after animation is applied each frame, so the snapped values replace the animated ones.
    /// Each axis is forced to one of two positions, split at the midpoint -0.025: z = -0.03 becomes
    /// -0.05, z = -0.01 becomes 0. sil1 and sil2 use z, and sil3 uses y.
    /// </summary>
    public void LateUpdate()
    {
        Vector3 pos;
        pos = sil1.localPosition;
        if (sil1.localPosition.z >= -0.025f) { pos.z = 0; sil1.localPosition = pos; }
        else { pos.z = -0.05f; sil1.localPosition = pos; }
        pos = sil2.localPosition;
        if (sil2.localPosition.z >= -0.025f) { pos.z = 0; sil2.localPosition = pos; }
        else { pos.z = -0.05f; sil2.localPosition = pos; }
        pos = sil3.localPosition;
        if (sil3.localPosition.y >= -0.025f) { pos.y = 0; sil3.localPosition = pos; }
        else { pos.y = -0.05f; sil3.localPosition = pos; }
    }
}
