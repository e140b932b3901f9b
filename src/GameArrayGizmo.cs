/*
 * Keeps a grid of cell colours (9 by 9 by default) framed by a black border, for a two-colour line
 * game. Cells are filled red or blue, the grid is scanned for runs of four or more along columns,
 * both diagonals and rows, and each run found plays as a timed shine with sounds, tile pings and
 * spawned effects. A run's length and its first or last cell travel together in one float, built
 * by CheckNext and by EvaluateRow's row pass and decoded before QueueShine. RYouDone waits until
 * Results finds no shine queued, then rescans the grid with EvaluateGrid and flips the turn, while
 * SendMessage drives the other scene objects.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameArrayGizmo : MonoBehaviour
{

	public Vector3 origin;
	public int lignes = 9;
	public int colonnes = 9;
	public float blockSize = 0.5f;
	public Transform tileObj;
	public Transform shineObj;
	public Transform crocoObj;
	public Transform guysObj;
	public Transform explosionR;
	public Transform explosionB;
	public Transform Confetti;
	public Transform ballonMNGR;
	public Transform chevalet;
	public Color colorRed = new Color(1,0.1F, 0.3F,1);
	public Color colorBlue = new Color(.1F, 0.3F ,1,1);
	public Color colorYellow = new Color(1,1,0.3F,1);
	/// <summary>
	/// Seconds between successive queued shines; QueueShine multiplies it by the queue position.
	/// </summary>
	public float tempsAnim = 0.7F;
	public AudioClip blue1;
	public AudioClip red1;
	public AudioClip blue2;
	public AudioClip red2;
	public AudioClip blue3;
	public AudioClip red3;
	public AudioClip blue4;
	public AudioClip red4;
	public AudioClip redline4;
	public AudioClip redline5;
	public AudioClip redline6;
	public AudioClip redline7;
	public AudioClip blueline4;
	public AudioClip blueline5;
	public AudioClip blueline6;
	public AudioClip blueline7;


	AudioSource source;
	TileColor tilescript;
	/// <summary>
	/// One colour per cell in row-major order, index = row * colonnes + column; black marks the
	/// border, white an empty cell, red and blue the two sides.
	/// </summary>
	Color32[] values;
	/// <summary>
	/// Run results for the seven interior cells of the row EvaluateRow is scanning: x column, y and
	/// z the diagonals, w the row run, each as length plus encoded cell index. EvaluateRow fills
	/// and reads them with no yield in between, so rows started on different frames do not mix.
	/// </summary>
	Vector4[] lineresultsR ;
	Vector4[] lineresultsB ;
	/// <summary>
	/// Shines queued since the last reset; it only grows, so each new shine waits one tempsAnim
	/// longer than the one before it.
	/// </summary>
	int Squeue = 0;
	/// <summary>
	/// Shines queued per colour since the last reset; Results compares them to pick the winner.
	/// </summary>
	int blueCount = 0;
	int redCount = 0;
	/// <summary>
	/// Longest run found so far per colour, as a whole number; it picks the fill sound and the
	/// hints EvaluateGrid gives.
	/// </summary>
	int bestbluelvl = 0;
	int bestredlvl = 0;
	/// <summary>
	/// Best levels at the previous grid scan, so a hint is only given when the level changed.
	/// </summary>
	int prevredlvl = 0;
	int prevbluelvl = 0;
	/// <summary>
	/// Last omnitouch sum that earned a compliment, so the same total is not praised twice in a
	/// row.
	/// </summary>
	int bestRomnitouch = 0;
	int bestBomnitouch = 0;
	bool redTurn = true;
	/// <summary>
	/// Set by Results when no shine was queued; RYouDone waits on it.
	/// </summary>
	bool resultsDone = false;
	bool askedReset = false;
	Renderer shineRend;
	/// <summary>
	/// Set when a shine covers more than six cells, then passed to the balloon effects.
	/// </summary>
	bool lucky7 = false;

	public void OnDrawGizmos()
	{
	}

	public void Awake()
	{
		source = GetComponent<AudioSource>();
		shineRend = shineObj.GetComponent<Renderer>();
	}

	// Use this for initialization
	public void Start()
	{
		tilescript = tileObj.GetComponent<TileColor>();
		// The arrays are created here, so ResetMe, the fill methods and the evaluators need Start
		// to have run first.
		values = new Color32[lignes * colonnes];
		lineresultsR = new Vector4[7];
		lineresultsB = new Vector4[7];
		FillArray(new Color32(255, 255, 255, 255));
		// The border is drawn after the fill; its black frame stops every CheckNext walk before it
		// leaves the array.
		FillBorder(new Color32(0, 0, 0, 255));
		redTurn = true;
		shineRend.sharedMaterial.color = colorYellow;
	}
	public void ResetMNGR()
	{
		// Stops this component's pending shines, row scans, results and waits, so none of them
		// fires after the grid is cleared.
		StopAllCoroutines();
		ResetMe();
	}

	public void ResetMe()
	{
		Squeue = 0;
		bestbluelvl = 0;
		bestredlvl = 0;
		blueCount = 0;
		redCount = 0;
		bestRomnitouch = 0;
		bestBomnitouch = 0;
		resultsDone = false;
		FillArray(new Color32(255, 255, 255, 255));
		FillBorder(new Color32(0, 0, 0, 255));
		tilescript.StopPinging();
		tilescript.VColorFill(Color.white);
		Confetti.gameObject.SetActive(false);
		ballonMNGR.SendMessage("ResetBallons");
		explosionR.gameObject.SetActive(false);
		explosionB.gameObject.SetActive(false);
		guysObj.SendMessage("UnmuteAvion");
		redTurn = true;
		shineRend.sharedMaterial.color = colorYellow;
		lucky7 = false;
	}

	/// <summary>
	/// Cycles a cell white, red, blue, white; black border cells match no branch and stay
	/// unchanged.
	/// </summary>
	public void SwitchColor(int index)
	{
		if (values[index] == Color.red)
		{
			values[index] = Color.blue;
			tilescript.VColorIndex(index, colorBlue);

		}
		else if (values[index] == Color.blue)
		{
			values[index] = Color.white;
			tilescript.VColorIndex(index, Color.white);

		}
		else if (values[index] == Color.white)
		{
			values[index] = Color.red;
			tilescript.VColorIndex(index, colorRed);

		}

	}

	public void FillArray(Color32 fillcolor)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = fillcolor;
		}
	}
	public void FillBorder(Color32 bordercolor)
	{
		//indices 0 - (colonnes -1) ...
		int mylimit = (lignes - 1) * colonnes;
		for (int i = 0; i < colonnes; i++)
		{
			values[i] = bordercolor ;
			values[i + mylimit] = bordercolor ;
		}
		for (int i = 1; i < (lignes - 1); i++)
		{
			values[i * colonnes] = bordercolor ;
			values[i * colonnes + colonnes - 1] = bordercolor;
		}

	}
	public void FillBlock(int curindex, bool redness)
	{
		// Border cells are never recoloured.
		if (values[curindex]!= Color.black) {
		if (redness)
		{
			values[curindex] = Color.red;
			source.PlayOneShot(red1, 1);
			tilescript.VColorIndex(curindex, colorRed);
		}
		else
		{
			values[curindex] = Color.blue;
			source.PlayOneShot(blue1, 1);
			tilescript.VColorIndex(curindex, colorBlue);
		}
		}

	}
	/// <summary>
	/// Sets the colour first so the evaluation counts this cell, waits a frame before and after
	/// EvaluateBlock, then recolours the tile and picks a sound from the best level reached.
	/// </summary>
	public IEnumerator FillBlockEva(int curindex, bool redness)
	{
		if (values[curindex]!= Color.black) {
		if (redness)
		{
			values[curindex] = Color.red;
			yield return null;
			EvaluateBlock(curindex, true, false);
			yield return null;
			tilescript.VColorIndex(curindex, colorRed);
			// bestredlvl is a running maximum since the last reset or grid scan, so the sound
			// follows the longest red run so far, not only this cell's.
			if (bestredlvl > 3) {
				source.PlayOneShot(red4, 1);
			} else if (bestredlvl > 2) {
				source.PlayOneShot(red3, 1);
			} else if (bestredlvl > 1) {
				source.PlayOneShot(red2, 1);
			} else {
				source.PlayOneShot(red1, 1);
			}
		}
		else
		{
			values[curindex] = Color.blue;
			yield return null;
			EvaluateBlock(curindex, false, false);
			yield return null;

			tilescript.VColorIndex(curindex, colorBlue);
			if (bestbluelvl > 3) {
				source.PlayOneShot(blue4, 1);
			} else if (bestbluelvl > 2) {
				source.PlayOneShot(blue3, 1);
			} else if (bestbluelvl > 1) {
				source.PlayOneShot(blue2, 1);
			} else {
				source.PlayOneShot(blue1, 1);
			}
		}
		}

	}

	public void Empty(int index)
	{
		if (values[index]!= Color.black) {
		values[index] = Color.white;
	}
		// The tile is set white even for a border cell, whose stored colour stays black.
		tilescript.VColorIndex(index, Color.white);

	}

	/// <summary>
	/// Measures the runs through one cell, row included, and only raises the stored best level for
	/// that colour; the floors drop the encoded cell index.
	/// </summary>
	public void EvaluateBlock(int index, bool redness, bool askForResults)
	{
		Vector4 monvec = new Vector4(0, 0, 0, 0);
		monvec = testBlockOmni(index, redness, true);
		if (redness)
		{
			if (Mathf.FloorToInt(monvec.x) > bestredlvl)
			{
				bestredlvl = Mathf.FloorToInt(monvec.x);
			}
			if (Mathf.FloorToInt(monvec.y) > bestredlvl)
			{
				bestredlvl = Mathf.FloorToInt(monvec.y);
			}
			if (Mathf.FloorToInt(monvec.z) > bestredlvl)
			{
				bestredlvl = Mathf.FloorToInt(monvec.z);
			}
			if (Mathf.FloorToInt(monvec.w) > bestredlvl)
			{
				bestredlvl = Mathf.FloorToInt(monvec.w);
			}

		} else {
			if (Mathf.FloorToInt(monvec.x) > bestbluelvl)
			{
				bestbluelvl = Mathf.FloorToInt(monvec.x);
			}
			if (Mathf.FloorToInt(monvec.y) > bestbluelvl)
			{
				bestbluelvl = Mathf.FloorToInt(monvec.y);
			}
			if (Mathf.FloorToInt(monvec.z) > bestbluelvl)
			{
				bestbluelvl = Mathf.FloorToInt(monvec.z);
			}
			if (Mathf.FloorToInt(monvec.w) > bestbluelvl)
			{
				bestbluelvl = Mathf.FloorToInt(monvec.w);
			}

		}
		if (askForResults)
		{
			StartCoroutine(Results());
		}

	}

	public IEnumerator EvaluateRow(int maligne, float delay, bool askForResults, bool specialspot)
	{
		yield return new WaitForSeconds(delay);
		// The plus one skips the left border cell; for example, row 1 with 9 columns starts at
		// index 10.
		int startindex = maligne * colonnes + 1;

		for (int i = 0; i < 7; i++)
		{
			int indexatester = startindex + i; //on itère la ligne courante
			// A blue channel of 0 means red here, and white has both channels at 255, so it gets
			// zero vectors for both colours. Row runs are measured by the loops below, so
			// testBlockOmni skips them.
			if (values[indexatester].b == 0)
			{
				lineresultsR[i] = testBlockOmni(indexatester, true, false);
			}
			else
			{
				lineresultsR[i] = new Vector4(0, 0, 0, 0);
			}
			if (values[indexatester].r == 0)
			{
				lineresultsB[i] = testBlockOmni(indexatester, false, false);
			}
			else
			{
				lineresultsB[i] = new Vector4(0, 0, 0, 0);
			}
		}

		int combo = 0;
		float firstincombo = 0;

		// Eight steps reach the right border cell, which ends any run still open. Each run's
		// length goes into w of its last cell, with that cell's index encoded: red at 10–13 and
		// white at 14 gives lineresultsR[3].w = 4 + 0.13 + 0.001 = 4.131.
		for (int i = 0; i < 8; i++)
		{
			int indexatester = startindex + i;
			if (values[indexatester] == Color.red)
			{
				combo++;
			}
			else
			{
				if (i > 0)
				{
					firstincombo = indexatester - 1;
					firstincombo *= 0.01F;
					firstincombo += 0.001F;
					lineresultsR[i - 1].w = combo + firstincombo;

					combo = 0;
				}
				else { combo = 0; }
			}
		}
		combo = 0;
		for (int i = 0; i < 8; i++)
		{

			int indexatester = startindex + i;
			if (values[indexatester] == Color.blue)
			{
				combo++;
			}
			else
			{
				if (i > 0)
				{
					firstincombo = indexatester - 1 ;
					firstincombo *= 0.01F;
					firstincombo += 0.001F;
					lineresultsB[i - 1].w = combo + firstincombo;

					combo = 0;
				}
				else { combo = 0; }
			}
		}
		int blueomnitouch = 0;
		int redomnitouch = 0;
		// Any length of four or more is decoded and queued as a shine; shorter runs can only raise
		// the best level. A column or diagonal run is found again as each of its rows is scanned,
		// so across EvaluateGrid it is queued once per cell, while a row run is queued once.
		for (int i = 0; i < 7; i++)
		{
			Vector4 monvecR = lineresultsR[i];
			float firstinline = 0;
			int longueur = 0;
			// A value above 3.9 means length 4 or more. Decoding 4.181 gives longueur 4; 0.181 -
			// 0.001 = 0.18, times 100 is 18, and adding 0.5 before flooring absorbs float error.
			// Strides 9, 10 and 8 equal colonnes, colonnes+1 and colonnes-1 only with 9 columns;
			// -1 walks a row run left from its last cell.
			if (monvecR.x > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecR.x);
				firstinline = monvecR.x - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, 9, true));
			} else if (monvecR.x > (bestredlvl + 0.9F)) {bestredlvl = Mathf.FloorToInt(monvecR.x); }
			if (monvecR.y > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecR.y);
				firstinline = monvecR.y - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, 10, true));
			} else if (monvecR.y > (bestredlvl + 0.9F)) {bestredlvl = Mathf.FloorToInt(monvecR.y); }
			if (monvecR.z > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecR.z);
				firstinline = monvecR.z - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, 8, true));
			} else if (monvecR.z > (bestredlvl + 0.9F)) {bestredlvl = Mathf.FloorToInt(monvecR.z); }
			if (monvecR.w > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecR.w);
				firstinline = monvecR.w - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, -1, true));
			} else if (monvecR.w > (bestredlvl + 0.9F)) {bestredlvl = Mathf.FloorToInt(monvecR.w); }
			// Sum of whole run lengths over the row, praised at the end of EvaluateRow when it is
			// over ten.
			redomnitouch += Mathf.FloorToInt(monvecR.x) +  Mathf.FloorToInt(monvecR.y) ;
			redomnitouch += Mathf.FloorToInt(monvecR.z) + Mathf.FloorToInt(monvecR.w);

			Vector4 monvecB = lineresultsB[i];
			if (monvecB.x > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecB.x);
				firstinline = monvecB.x - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, 9, false));
			} else if (monvecB.x > (bestbluelvl + 0.9F)) {bestbluelvl = Mathf.FloorToInt(monvecB.x); }
			if (monvecB.y > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecB.y);
				firstinline = monvecB.y - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, 10, false));
			} else if (monvecB.y > (bestbluelvl + 0.9F)) {bestbluelvl = Mathf.FloorToInt(monvecB.y); }
			if (monvecB.z > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecB.z);
				firstinline = monvecB.z - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, 8, false));
			} else if (monvecB.z > (bestbluelvl + 0.9F)) {bestbluelvl = Mathf.FloorToInt(monvecB.z); }
			if (monvecB.w > 3.9F)
			{
				longueur = Mathf.FloorToInt(monvecB.w);
				firstinline = monvecB.w - 0.001F - longueur;
				firstinline *= 100;
				StartCoroutine(QueueShine(Mathf.FloorToInt(firstinline + 0.5F), longueur, -1, false));
			} else if (monvecB.w > (bestbluelvl + 0.9F)) {bestbluelvl = Mathf.FloorToInt(monvecB.w); }
			blueomnitouch += Mathf.FloorToInt(monvecB.x) +  Mathf.FloorToInt(monvecB.y) ;
			blueomnitouch += Mathf.FloorToInt(monvecB.z) + Mathf.FloorToInt(monvecB.w);

		}
		// The QueueShine coroutines above already bumped their colour counts before their first
		// wait, so Results sees them.
		if (askForResults)
		{
			StartCoroutine(Results());
		}
		if (specialspot)
		{
			TellSmthNice();
		}
		if (askForResults)
		{
			Debug.Log("red line omnitouch: " + redomnitouch + " ,blue line omnitouch: " + blueomnitouch);
			// Only the side whose turn it is can be praised, and only for a new total above ten.
			if (redTurn)
			{
				if (redomnitouch > 10 && redomnitouch != bestRomnitouch)
				{
					TellSmthNice();
					bestRomnitouch = redomnitouch;
				}
			}
			else
			{
				if (blueomnitouch > 10 && blueomnitouch != bestBomnitouch)
				{
					TellSmthNice();
					bestBomnitouch = blueomnitouch;
				}
			}
		}

	}

	public Vector4 testBlockOmni(int index, bool testRed, bool testHoriz)
	{
		Color checkThisColor = Color.red;
		if (!testRed)
		{
			checkThisColor = Color.blue;
		}
		Vector4 monvec = new Vector4(0, 0, 0, 0);
		// Stride colonnes follows the column, colonnes+1 and colonnes-1 the two diagonals, and 1
		// the row.
		monvec.x = CheckNext(index, checkThisColor, colonnes);
		monvec.y = CheckNext(index, checkThisColor, colonnes + 1);
		monvec.z = CheckNext(index, checkThisColor, colonnes - 1);
		if (testHoriz)
		{
			monvec.w = CheckNext(index, checkThisColor, 1);
		}
		else
		{
			monvec.w = 0;
		}
		return monvec;
	}

	public float CheckNext(int index, Color32 oricolor, int next)
	{
		// Starts at 1 for the cell itself, which is not checked.
		float monplusgrandrepet = 1 ;//colorié initialement.
		int newimin = index;
		int newimax = index;
		// Walks back up to eight cells; newimax keeps the last match, the run's lowest index,
		// which the forward walk does not change. The border stops both walks inside the array.
		for (int k = 1; k < 9; k++)
		{
			newimin = index - k * next;
			if (values[newimin].Equals(oricolor))
			{
				monplusgrandrepet += 1;
				newimax = newimin;
			}
			else {
					break;
				 }

		}
		for (int k = 1; k < 9; k++)
		{
			newimin = index + k * next;
			if (values[newimin].Equals(oricolor))
			{
				monplusgrandrepet += 1;
			}
			else {
					break;
				 }

		}
		// Packs the run's first cell into the fraction: a run of 3 starting at 20 gives 3.201. The
		// fraction stays below one only while the index is under 100.
		monplusgrandrepet += newimax * 0.01F + 0.001F;

		return monplusgrandrepet;
	}

	/// <summary>
	/// Best levels are cleared so the hints reflect only the current grid. Rows 1 to 7 each get
	/// their own coroutine, started one frame apart; the recap waits one more frame for row 7.
	/// </summary>
	public IEnumerator EvaluateGrid()
	{
		bestbluelvl = 0;
		bestredlvl = 0;

		for (int i = 1; i < 8; i++) //resultats par rangee
		{

			StartCoroutine(EvaluateRow(i, 0F, false, false));
			yield return null;
		}
		yield return null;
		Debug.Log("EndTurn recap: red max: " + bestredlvl + " ,blue max: " + bestbluelvl);
		if (bestbluelvl != prevbluelvl) {
			if (bestbluelvl > 2) {
				Tell2Go(4);
				Debug.Log("Blue: One more to go");
			} else if (bestbluelvl > 1) {
				Tell2Go(3);
				Debug.Log("Blue: Two to go");
			}
		}
		if (bestredlvl != prevredlvl) {
			if (bestredlvl > 2) {
				Tell2Go(2);
				Debug.Log("Red: One more to go");
			} else if (bestredlvl > 1) {
				Tell2Go(1);
				Debug.Log("Red: Two to go");
			}
		}

		prevbluelvl = bestbluelvl;
		prevredlvl = bestredlvl;

	}


	/// <summary>
	/// The counts are bumped before the first wait, so callers that read them right after
	/// StartCoroutine see the new values.
	/// </summary>
	public IEnumerator QueueShine(int index, int longueur, int next, bool redness)
	{
			Squeue ++;
		if (redness)
		{
			redCount ++;
		}
		else
		{
			blueCount ++;
		}
		yield return new WaitForSeconds(tempsAnim * Squeue);
		StartCoroutine(Shine4(index, longueur, next, redness));

	}

	public IEnumerator Shine4(int index, int longueur, int next, bool redness)
	{
		if (redness) {
		// Lengths 4, 5, 6, and 7 or more each get their own sound.
		if (longueur < 5) {
			source.PlayOneShot(redline4, 1);
		} else if (longueur < 6) {
			source.PlayOneShot(redline5, 1);
		} else if (longueur < 7) {
			source.PlayOneShot(redline6, 1);
		} else {
			source.PlayOneShot(redline7, 1);
		}
		} else {
		if (longueur < 5) {
			source.PlayOneShot(blueline4, 1);
		} else if (longueur < 6) {
			source.PlayOneShot(blueline5, 1);
		} else if (longueur < 7) {
			source.PlayOneShot(blueline6, 1);
		} else {
			source.PlayOneShot(blueline7, 1);
		}
		}

		// More than six cells is a full interior line of seven. sharedMaterial changes the colour
		// on every object using that material, clones included.
		if (longueur > 6) {
			lucky7 = true;
			if (redness)
				{
				shineRend.sharedMaterial.color = colorRed;
			}
			else
			{
				shineRend.sharedMaterial.color = colorBlue;
			}
			} else {
				shineRend.sharedMaterial.color = colorYellow;
			}
		
		// Walks from the encoded cell along the stride, pinging and spawning one shine per cell a
		// tenth of a second apart.
		for (int i = 0; i < longueur; i++)
		{
			int monindex = index + i * next;
			Vector3 mapos = FindPos(monindex);

			if (redness)
				{
					StartCoroutine(tilescript.VColorPing(monindex, colorRed, colorYellow));
				}
				else
				{
					StartCoroutine(tilescript.VColorPing(monindex, colorBlue, colorYellow));
				}
			Instantiate(shineObj, mapos, Quaternion.identity);
			yield return new WaitForSeconds(0.1F);
		}
	}

	public void CrocoAskGuy3sign()
	{

	}
	public IEnumerator Results()
	{
		// With no shine queued since the reset, this reports done so RYouDone can move on;
		// otherwise the game ends here and resultsDone stays false.
		if ((redCount + blueCount == 0)) {
			resultsDone = true;
		} else {
			
			crocoObj.SendMessage("gameiswon");
			guysObj.SendMessage("MuteAvion");
			guysObj.SendMessage("Guy3WinSign", 4F);
			yield return new WaitForSeconds(1);
			chevalet.SendMessage("PageTurnWin", SendMessageOptions.DontRequireReceiver);
			transform.parent.SendMessage("CountDownExit", 25F);
				// The counts are totals since the last reset, so the side with more queued shines
				// wins.
				if (redCount > blueCount)
				{
					guysObj.SendMessage("Guy2PlayFlagRed");
				}
				else if (redCount < blueCount)
				{
					guysObj.SendMessage("Guy2PlayFlagBlue");
				}
				else
				{
					guysObj.SendMessage("Guy2PlayFlagRedBlue");
				}
			if (blueCount == redCount)
			{
				Confettis();
				TBalloons();
				Debug.Log(" IT'S A TIEEEEEE!!!");
			}
			else if (blueCount > redCount)
			{
				Confettis();
				BBalloons();
				Debug.Log(" BLUE wiiiins!!!");
			}
			else
			{
				Confettis();
				RBalloons();
				Debug.Log(" RED wiiiins!!!");
			}
		}
	}


	public IEnumerator RYouDone()
	{
		// Polls every 0.05 s; only Results with no shines sets the flag.
		while (!resultsDone)
		{
			yield return new WaitForSeconds(0.05F);
		}
		transform.parent.SendMessage("ImDone");
		crocoObj.SendMessage("RYouDone");
		resultsDone = false;
		yield return new WaitForSeconds(0.5F);
		// EvaluateGrid runs up to its first yield here, before redTurn flips.
		StartCoroutine(EvaluateGrid());
		redTurn = !redTurn;

	}

	public Vector3 FindPos(int index)
	{
		// The row gives x and the column gives z, both at the cell centre: index 20 with 9 columns
		// and blockSize 0.5 gives (1.25, 0, 1.25).
		float mypos = blockSize * Mathf.FloorToInt(index / colonnes) ;
		float myposdeux = (index % colonnes) * blockSize;
		mypos = mypos + blockSize * 0.5F;
		myposdeux = myposdeux + blockSize * 0.5F;

		Vector3 newpos = new Vector3(mypos, 0, myposdeux);
		return newpos;
	}
	public void Confettis()
	{
		Confetti.gameObject.SetActive(true);
	}
	public void BBalloons()
	{
		// lucky7 tells the balloon manager whether a seven-cell line was scored.
		ballonMNGR.SendMessage("PlayP2win", lucky7);
	}
	public void RBalloons()
	{
		ballonMNGR.SendMessage("PlayP1win", lucky7);
	}
	public void TBalloons()
	{
		ballonMNGR.SendMessage("PlayTie", lucky7);
	}
	public void TellSmthNice()
	{
		guysObj.SendMessage("QueueSign", 0);
	}
	public void Tell2Go(int what2say)
	{
		// Codes used by EvaluateGrid are 1 and 2 for red and 3 and 4 for blue; TellSmthNice sends
		// 0.
		guysObj.SendMessage("QueueSign", what2say);
	}
	public void Update()
	{

	}
}
