/*
 * Moves a stone along the z axis of a grid board and works out where it comes to rest. Update
 * starts Slide when go is set; Slide eases the stone along speedCurve, reflects it off the wall at
 * murZ, and on reaching another stone hands the rest of the run to that stone's own Slide, so a
 * chain of hits shares one curve. Before moving, Slide predicts the landing z and may send the
 * croco toward it or queue the stone with coucou. Stopped then fills a grid cell, asks the grid to
 * evaluate the row and reports the turn done.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Pierre2 : MonoBehaviour
{

    public float force = 20.0f;
    public float vitesse = 3.0f;
    public float amorti = 1.0f;
    /// <summary>
    /// Maps the fraction of trip time (0 to 1) to the fraction of total distance covered; the
    /// default is linear.
    /// </summary>
    public AnimationCurve speedCurve = new AnimationCurve( new Keyframe(0, 0), new Keyframe(1, 1));
    public float radius = 0.15f;
    public float murZ = 4.1f;
    public bool go = false;
    public Transform grid;
    public Transform coucou;
    public bool redness = true;
    public float layupmin= -0.41f;
    public AudioClip crashsound;
    public AudioClip wallsound;
    private AudioSource source;
    private Transform croco;
    private int curindex;
    private Transform crashStone;
    /// <summary>
    /// Direction of travel along z, +1 or -1; taken from the sign of the slide distance and forced
    /// to -1 after a wall bounce.
    /// </summary>
    private int sens = 1;
    private float lastPow = 0f;
    /// <summary>
    /// Free distance to the next stone along sens, already reduced by this stone's radius; 50 when
    /// the ray finds nothing.
    /// </summary>
    private float DistToCrash= 20.0f;
    private float pushSpeed = 20;
    private bool crocofood = false;
    private int gridColumns = 9;
    private int gridLines = 9;
    private float blocksize = 0.35f;
    private float maxZ;
    private float maxX;
    private float distToWall;
    private int maligne;
    private GameArrayGizmo gridscript;
    private CrocoCrawler crocoscript;
    private Pierre2 Obscript;
    /// <summary>
    /// Set when the croco path has already started EvaluateRow, so Stopped does not start it a
    /// second time.
    /// </summary>
    private bool alreadycalledeval = false;
    private bool specialspot = false;
    private bool longrun = false;
    private bool verylongrun = false;
    /// <summary>
    /// Set by Cuckblocked; a blocked stone makes no crash hand-off, and the delayed croco calls do
    /// nothing.
    /// </summary>
    private bool cBlocked = false;
    /// <summary>
    /// Once set, a running Slide ends on its next frame and Stopped skips filling the grid and
    /// evaluating the row.
    /// </summary>
    private bool ringout = false;
    /// <summary>
    /// Starts true and is cleared by the first Slide that arrives with a nonzero covered distance;
    /// nothing sets it back.
    /// </summary>
    private bool firstslide= true;

    public virtual void  Awake ()
    {
        source = GetComponent<AudioSource>();
    }

    public virtual void  Start ()
    {
        // Start must run before any Slide, because maxZ and distToWall are computed here from the
        // grid's sizes.
        gridscript = grid.GetComponent<GameArrayGizmo>();
        gridColumns = gridscript.colonnes;
        gridLines = gridscript.lignes;
        blocksize = gridscript.blockSize;
        croco = gridscript.crocoObj;
        crocoscript = croco.GetComponent<CrocoCrawler>();
        maxX = gridLines * blocksize - 0.001f;
        // With 9 columns and blocksize 0.35: maxZ = 3.15 - 0.35 - 0.001 = 2.799, and with murZ
        // 4.1, distToWall = 1.301.
        maxZ = gridColumns * blocksize - blocksize - 0.001f;
        distToWall = murZ - maxZ;
    }

    public virtual void  CheckForward ()
    {
        // Casts against every layer except layer 8.
        int mask = (1 << 8);
        mask  = ~ mask;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.forward * sens, out hit, 15, mask))
        {
            crashStone = hit.transform;
            // Subtracts the radius plus a 0.01 margin so the stone stops touching, not
            // overlapping, the one it hits.
            DistToCrash = hit.distance - (radius + 0.01f);
            Obscript = crashStone.GetComponent<Pierre2>();
        }
        else
        {
            DistToCrash = 50;
        }
    }

    public virtual IEnumerator Slide(float distance, float curvepos, float parcouru)
    {
        cBlocked = false;
        // A nonzero covered distance means this Slide was handed on by a stone that hit this one.
        if (parcouru != 0)
        {
            firstslide = false;
        }
        else
        {
            print(transform.name + ": firstslide");
        }

        specialspot = false;
        longrun = false;
        verylongrun = false;
        alreadycalledeval = false;

        float longueur = Mathf.Abs(distance);

        lastPow = longueur;
        sens = (int) Mathf.Sign(distance);
        // For example force 20 and vitesse 3 give a trip of about 6.67 seconds over the whole
        // curve.
        float triptime = longueur / vitesse;
        float startpos = transform.position.z;

        CheckForward();

        float curveparcouru = speedCurve.Evaluate(curvepos);
        // What is left for this stone; earlier stones in a chain have already used parcouru of the
        // total.
        float longueurlocale = longueur - parcouru;

        if (firstslide)
        {
            coucou.SendMessage("CuckblockNewTgt", transform);
        }
        else
        {
            // The stone is leaving the cell that its last Stopped recorded in curindex.
            gridscript.Empty(curindex);
        }

        // A run ending within 0.0505 of the next stone is cut to stop 0.0505 short. Example:
        // DistToCrash 2.0 and 2.03 left gives longueur reduced by 0.0805 and 1.9495 left, so no
        // crash follows.
        if (longueurlocale < DistToCrash + 0.0505f && longueurlocale > DistToCrash - 0.0505f)
        {
            longueur -= longueurlocale - (DistToCrash - 0.0505f);
            longueurlocale = DistToCrash - 0.0505f;
        }

        // Predicted resting z, capped at the point of contact when the run would reach another
        // stone.
        float landingplace = 0;
        if (longueurlocale < DistToCrash)
        {
            landingplace = startpos + (longueurlocale * sens);
        }
        else
        {
            landingplace = startpos + (DistToCrash * sens);
        }

        float landingtime = 1.0f;
        if (longueurlocale < DistToCrash)
        {
            if (longueurlocale >7.5f+maxZ+distToWall*2+0.35f){
                verylongrun = true;
                print(" very long run");
            }
            if (longueurlocale >7.5f){
                longrun = true;
            }

            // The outer test adds a 0.35 margin on both sides of the band from maxZ to one
            // wall-gap beyond murZ and back.
            if (landingplace > (maxZ - 0.35f) && landingplace < (maxZ + (distToWall * 2) + 0.35f))
            {
                if (landingplace > maxZ && landingplace < (maxZ + (distToWall * 2)))
                {
                    // A landing past murZ is reflected. Example: maxZ 2.799, distToWall 1.301,
                    // landing 4.5 gives overland 0.4 and a landing place of 3.7.
                    if (landingplace > (maxZ + distToWall))
                    {
                        float overland = landingplace - (maxZ + distToWall);
                        landingplace = murZ - overland;
                    }
                    crocofood = true;
                    // Remaining share of the trip time plus 0.1; a first slide adds 0.5 more to
                    // cover the delay in DelayedCrocoComes.
                    landingtime = (1.0f - curvepos) * triptime + 0.1f;

                    if (firstslide)
                    {
                        landingtime += 0.5f;
                    }
                    maligne = Mathf.FloorToInt(transform.position.x / blocksize);
                    if (firstslide)
                    {
                        StartCoroutine(DelayedCrocoComes(transform, new Vector3(transform.position.x, 0.14f, landingplace), landingtime, maligne));
                    }
                    else
                    {
                        StartCoroutine(crocoscript.CrocoComes(transform, new Vector3(transform.position.x, 0.14f, landingplace), landingtime));
                        StartCoroutine(gridscript.EvaluateRow(maligne, 0.1f, true, false));
                        alreadycalledeval = true;
                    }
                }
                else
                {
                    // Landings in the 0.35 margin only get FakeComes, and only for runs longer
                    // than 0.35.
                    if (longueurlocale > 0.35f)
                    {
                        landingtime = (1.0f - curvepos) * triptime + 0.1f;
                        if (firstslide)
                        {
                            StartCoroutine(DelayedCrocoFakeComes(transform, new Vector3(transform.position.x, 0.14f, landingplace), landingtime));
                        }
                        else
                        {
                            crocoscript.FakeComes(transform, new Vector3(transform.position.x, 0.14f, landingplace), landingtime);
                        }
                    }
                }
            }

            // The stone is moved to its predicted landing just for the QueueTarget call and put
            // back, so the receiver reads the landing z.
            if (landingplace < layupmin)
            {
                float sauvz = transform.position.z;
                Vector3 layuppos = transform.position;
                layuppos.z = landingplace;
                transform.position = layuppos;
                coucou.SendMessage("QueueTarget", transform);
                
                layuppos = transform.position;
                layuppos.z = sauvz;
                transform.position = layuppos;
            }
        }

        // e advances by the frame's share of triptime, so the loop lasts about triptime times the
        // curve fraction left.
        for (float e = curvepos; e < 1.0f; e += Time.deltaTime / triptime) 
        {
            float nextval = speedCurve.Evaluate(e);
            // Distance from startpos on the current leg: curve distance so far minus what was
            // covered before this leg.
            float freshpart =  nextval * longueur - parcouru;
            if (ringout)
            {
                yield break;
            }
            // After a wall hit the overshoot is folded back inside murZ, and parcouru grows by
            // exactly the current freshpart, so the next freshpart counts from the new startpos.
            if (transform.position.z > murZ)
            {
                float dist2mur = -(startpos - murZ);
                float overshoot = freshpart - dist2mur;
                    
                Vector3 wallpos = transform.position;
                wallpos.z = murZ - overshoot;
                transform.position = wallpos;
                source.PlayOneShot(wallsound, 1.0f);
                startpos = transform.position.z;
                parcouru += dist2mur + overshoot;
                sens = -1;
                CheckForward();
            }
            else
            {
                // A blocked stone just ends its slide at contact, with no sound, hand-off or
                // Stopped.
                if (freshpart > DistToCrash)
                {
                    if (cBlocked)
                    {
                        yield break;
                    }

                    source.PlayOneShot(crashsound, 1.0f);
                    Vector3 crashpos = transform.position;
                    crashpos.z = startpos + (DistToCrash * sens);
                    transform.position = crashpos;
                    // The struck stone continues the same curve from e with the full length,
                    // starting from everything covered so far, and this stone stops without ending
                    // the turn.
                    StartCoroutine(Obscript.Slide(longueur * sens, e, parcouru + DistToCrash));
                    StartCoroutine(Stopped(false));
                    yield break;
                }
                else
                {
                    Vector3 slidepos = transform.position;
                    slidepos.z = startpos + (freshpart * sens);
                    transform.position = slidepos;
                }
            }
                
            yield return null;
        }

        // Reached only when the curve runs out, so the last stone of a chain is the one that ends
        // the turn.
        StartCoroutine(Stopped(true));
    }

    public virtual IEnumerator Stopped(bool endturn)
    {
        // Row from x. Stones resting at or behind blocksize, or pushed off the board, keep index 0
        // and fill no cell.
        maligne = Mathf.FloorToInt(transform.position.x / blocksize);
        //choix de la case de la grille
        if (transform.position.z > layupmin)
        {
            // A stone resting at or beyond maxZ keeps whatever curindex it had before.
            if (transform.position.z < maxZ)
            {
                curindex = 0;
                if (transform.position.z > blocksize && !ringout)
                {
                    curindex = FindIndex();
                    StartCoroutine(gridscript.FillBlockEva(curindex, redness));
                }
            }
        }
        else
        {
            // Turning off the collider keeps this stone out of other stones' CheckForward rays.
            SphereCollider moncolleder = GetComponent<SphereCollider>();
            moncolleder.enabled = false;
            if (!endturn && (!cBlocked))
            {
                coucou.SendMessage("QueueTarget", transform);
            }
        }

        // Index 40 only counts together with a run longer than 7.5.
        if (curindex == 40 && longrun)
        {
            specialspot = true;
        }
        if (verylongrun)
        {
            specialspot = true;
        }

        // The row is evaluated only if the croco path has not already done it and the stone is not
        // ringout; the 0.3 second wait comes before both messages.
        if (endturn)
        {
            if (!alreadycalledeval)
            {
                if (!ringout)
                {
                    StartCoroutine(gridscript.EvaluateRow(maligne, 0.3f, true, specialspot));
                }
            }
            yield return new WaitForSeconds(0.3f);
            grid.parent.SendMessage("ImDone");
            coucou.SendMessage("RYouDone");
        }
    }

    /// <summary>
    /// Waits 0.5 seconds and then checks cBlocked again, so a stone blocked during the wait sends
    /// no croco and starts no evaluation.
    /// </summary>
    public virtual IEnumerator DelayedCrocoComes(Transform trsfrm, Vector3 lndpos, float lndgtm, int mlgne)
    {
        yield return new WaitForSeconds(0.5f);
        if (!cBlocked)
        {
            StartCoroutine(crocoscript.CrocoComes(trsfrm, lndpos, lndgtm));
            StartCoroutine(gridscript.EvaluateRow(mlgne, 0.1f, true, false));
            alreadycalledeval = true;
        }
    }

    public virtual IEnumerator DelayedCrocoFakeComes(Transform trsfrm, Vector3 lndpos, float lndgtm)
    {
        yield return new WaitForSeconds(0.5f);
        if (!cBlocked)
        {
            crocoscript.FakeComes(trsfrm, lndpos, lndgtm);
        }
    }

    public virtual int FindIndex()
    {
        // Example: z 1.0 and blocksize 0.35 give zi 2; with maligne 3 and 9 columns the index is
        // 29. maligne must already be set, as Stopped does.
        float zint = Mathf.Clamp(transform.position.z, 0.0f, maxZ + blocksize);

        int zi = Mathf.FloorToInt(zint / blocksize);
        return zi + maligne * gridColumns;
    }

    public virtual IEnumerator Cuckblocked(int theligne)
    {
        cBlocked = true;
        // Delay grows with the row: row 5 waits 0.135 + 0.034 = 0.169 seconds.
        yield return new WaitForSeconds(0.135f + (theligne * 0.0068f));
        StartCoroutine(SelfDestroy(1.1f));
        // Moves +x at pushSpeed units per second until x reaches 4.5, frame by frame.
        while (transform.position.x < 4.5f)
        {
            Vector3 pushpos = transform.position;
            pushpos.x = transform.position.x + (Time.deltaTime * pushSpeed);
            transform.position = pushpos;
            yield return null;
        }

        print("endpushed");
        // Setting ringout here stops any Slide still running on this stone and makes the Stopped
        // call below skip the grid.
        ringout = true;
        StartCoroutine(Stopped(true));
        yield return new WaitForSeconds(0.8f);
        grid.SendMessage("Results");
    }

    public virtual IEnumerator push(float delay)
    {
        // Removal time is 0.3 per unit of the last slide, kept between 0.8 and 6. Example: lastPow
        // 20 gives 6.0, lastPow 2 gives 0.8.
        float letdaughterslidetime = lastPow * 0.3f;
        letdaughterslidetime = Mathf.Clamp(letdaughterslidetime, 0.8f, 6.0f);
        StartCoroutine(SelfDestroy(letdaughterslidetime));
        yield return new WaitForSeconds(delay);
        while (transform.position.x < 4.5f)
        {
            Vector3 pushpos = transform.position;
            pushpos.x = transform.position.x + (Time.deltaTime * pushSpeed);
            transform.position = pushpos;
            yield return null;
        }

        print("endpushed");
        print("letslidetime: " + letdaughterslidetime);
    }

    public virtual IEnumerator SelfDestroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }

    /// <summary>
    /// Hides the stone, shows the grid's shared explosion object for its colour 0.14 above it for
    /// 1.5 seconds, then destroys the stone.
    /// </summary>
    public virtual IEnumerator Chomped(float delay)
    {
        yield return new WaitForSeconds(delay);
        Renderer rend = GetComponent<Renderer>();
        rend.enabled = false;
        if (redness)
        {
            gridscript.explosionR.gameObject.SetActive(true);
            gridscript.explosionR.position = transform.position + Vector3.up * 0.14f;
            crocoscript.foodtgt = null;
            yield return new WaitForSeconds(1.5f);
            gridscript.explosionR.gameObject.SetActive(false);
        }
        else
        {
            gridscript.explosionB.gameObject.SetActive(true);
            gridscript.explosionB.position = transform.position + Vector3.up * 0.14f; 
            crocoscript.foodtgt = null;
            yield return new WaitForSeconds(1.5f);
            gridscript.explosionB.gameObject.SetActive(false);
        }
        Destroy(gameObject);
    }

    public virtual void  Update ()
    {
        // go works as a one-shot trigger: it starts a full first slide of length force from the
        // start of the curve and is cleared in the same frame.
        if (go)
        {
            StartCoroutine(Slide(force, 0, 0));
            go = false;
        }
    }
}
