/*
 * Moves the object along z with a coroutine and keeps a short list of z positions. Update starts
 * Slide once while go is true and then clears the flag. Slide covers the distance at vitesse along
 * speedCurve and then snaps back. LoadStone stores the current z, UnloadStone drops the oldest
 * entry and CancelStone drops the newest. rempli is the index of the last filled slot and is -1
 * when the list is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class EpointMover : MonoBehaviour
{
	public float force = 15;
	public float vitesse = 3;
	public float amorti = 0.5f;
	public AnimationCurve speedCurve = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public float radius = 0.15f;
	public float murZ = 1.5f;
	public bool go = true;
	
	public Color gizmoColor = new Color(0,1,0.5f, 0.5f);
	
	public bool showHideGizmos;
	
	public virtual void OnDrawGizmos ()
	{
	    if (showHideGizmos==true)
	    {
	        Gizmos.color = gizmoColor;
	        Gizmos.DrawSphere(transform.position, 0.3f);
	
	        Gizmos.color= Color.yellow;
	        Gizmos.DrawLine(new Vector3(0,0,murZ),new Vector3(3,0,murZ));
	
	        // When rempli is -1 the loop body never runs, so only the sphere and the wall line are
	        // drawn.
	        for(int i=0;i <= rempli;i++)
	            Gizmos.DrawSphere(new Vector3(0,0,zposes[i]), 0.3f);
	    }
	}
	
	private float[] zposes;

        private int rempli = -1;


	// Use this for initialization
	public virtual void Start ()
	    {
	    // Fixed capacity of 15, so rempli can reach at most 14.
	    zposes = new float[15];
	    }
	
	public virtual void LoadStone (Transform newpierre)
	    {
	    rempli++;
	    zposes[rempli] = transform.position.z;
	    print("rempli zposes index " + rempli + " with val. " + zposes[rempli]);
	    }
	
	public virtual void UnloadStone ()
	    {
	    // Shifts each entry down one slot, removing index 0; for example [a,b,c] with rempli 2
	    // becomes [b,c,0] with rempli 1.
	    for(int i = 0; i < rempli; i++)
	        zposes[i] = zposes[i+1];
	
	    zposes[rempli] = 0;
	    rempli--;
	    }
	    
	public virtual void CancelStone ()
	    {
	    zposes[rempli] = 0;
	    rempli--;
	    }

	public virtual void printarray ()
	    {
	    print("array :");
	    for(int i = 0; i <= rempli; i++)
	        print("zposes index " + i + " : " + zposes[i]);
	    print("array end");
	    }
	        
	       
	public virtual System.Collections.IEnumerator Slide (float distance)
	{
	    float longueur = Mathf.Abs(distance);
	    float sens = Mathf.Sign(distance);
	    float startpos = transform.position.z;

	    // Trip time in seconds: force 15 at vitesse 3 gives 5, so t grows by deltaTime/5 each
	    // frame.
	    float triptime = longueur / vitesse;
	    print ("launched, triptime: " + triptime);


	    for(float t = 0; t < 1.0f; t += Time.deltaTime/triptime)
	    {
	        float nextpos = speedCurve.Evaluate(t);
	        Vector3 pos = transform.position;
	        // The curve output scales the absolute distance, and sens restores its direction.
	        pos.z = startpos + nextpos*longueur*sens;
	        transform.position = pos;
	        yield return null;
	    }

	    Vector3 endpos = transform.position;
	    // After the loop the z position returns to startpos rather than staying at the far end.
	    endpos.z = startpos;
	    transform.position = endpos;
	}
	
	public virtual void Update ()
	{
	    if (go == true)
	    {
	        StartCoroutine( Slide (force) );
	        go = false;
	    }
	    
	    
	}
}
