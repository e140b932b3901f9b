/*
 * Colors a mesh through vertex colors kept in meshcolors, treating each group of four consecutive
 * vertices as one tile. Start fills every vertex with white. VColorIndex sets one tile,
 * VColorChecker alternates red and blue over the first count tiles, and VColorPing blends one tile
 * back and forth between two colors until pinging is cleared.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class TileColor : MonoBehaviour {
	public Color colorRed = new Color (1f, 0.1f, 0.3f, 1) ;
	public Color colorBlue = new Color (0.1f, 0.3f, 1f, 1) ;
	
	
	Mesh mesh ;
	bool red = true;
	Color[] meshcolors ;
	float frac ;
	bool pinging = false;
	public virtual void Start () {
		mesh = GetComponent<MeshFilter>().mesh;
		meshcolors = new Color[mesh.vertexCount];
		VColorFill(Color.white);
	}
	
	public virtual void VColorFill(Color fillcoll)
	{
		for (int i = 0; i < mesh.vertexCount; i++)//ajuster son contenu en fonction du nombre de vertices de l'objet athis
		{
			meshcolors[i] = fillcoll;
		}
		
		mesh.colors = meshcolors;
	}
	
	public virtual void VColorIndex(int index,Color fillcoll )
	{
		// Clearing pinging makes a running VColorPing loop exit at its next check, so it stops
		// overwriting colors.
		pinging = false;
		// Tile index maps to vertices index*4 through index*4+3: tile 2 covers vertices 8 to 11.
		for (int j = 0; j < 4; j++)
		{
			int fortnum = index * 4 + j;
			meshcolors[fortnum] = fillcoll;
		}
		
		mesh.colors = meshcolors;
	}
	
	
	public virtual void VColorChecker(int count)
	{
		pinging =false ;
		for (int i = 0; i < count; i++) {
			if(red) VColorIndex(i, Color.red) ; 
			else VColorIndex(i, Color.blue) ; 
			
			
			// red persists between calls, so a second checker call continues the alternation where
			// the last one stopped.
			red = !red;
		}
	}
	
	public virtual void StopPinging()
	{
		pinging = false ;
	}
	
	public virtual IEnumerator VColorPing(int index,Color fillcollori, Color fillcol )
	{
		pinging = true;
		float decal = Time.time;
		while (pinging) {
			// Oscillates 0 to 1 at twice the time rate, from 0 at the start time decal.
			frac = Mathf.PingPong ( (Time.time - decal)*2,1);
			
			Color32 colblend = Color32.Lerp (fillcollori, fillcol, frac);
			for (int j = 0; j < 4; j++) {
				int vertnum = index * 4 + j;
				meshcolors[vertnum] = colblend;
			}
			
			
			mesh.colors = meshcolors;
			yield return new WaitForSeconds (0.02f);
		}
		yield break ;
	}

	public virtual void Update () {
	}
}
