using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameMGMT : MonoBehaviour {
	
	//mngr
	public Transform mouseMNGR;
	public Transform menuMNGR;
	
	//guys 
	public Transform guysMNGR;
	public Transform crocoMNGR;

	//objects 
	public Transform chevalet;
	public Transform launchPad;
	public Transform cards;
	public Transform compteur;
	public Transform sono;
	public Transform dogPoster;

	//camera
	public Transform menuCampos;
	public Transform playCampos;

	public Transform mainLight;
	public bool skipMenu; //passer le menu en debut de partie
	public bool dontmanagecamera; //pour la blinder en position au lieu de run
	public bool manageFPS;
	[Range(60, 240)] public int targetFPS = 180;
	
	public bool checkAudioPCM; //to debug musicsamples for sonothings
	private AudioSource source; //lemusic

	private bool redTurnNow =true;

	private int doneSystems;
	private bool RoutinePcmB;

	
	//Countdown slow i know sigh
	private bool CountDowning;
	private float countdown = 2;
	

#region premiers functions
	
	public void Awake () {
		if(manageFPS) Application.targetFrameRate = targetFPS;
		source = GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	public void Start () {
		cards.SendMessage("MskBlack");
		if(!skipMenu) StartCoroutine(StartAtMenu());else StartCoroutine(StartAtGame());
	}

#endregion
//fin du premiers functions


#region Gameplay Functions
	
	//fonctions basic liée a l'avancement de la partie
	public void NewTurn(){
		// Red gets page value 1 and the other side 0.5.
		launchPad.SendMessage("LoadStone", redTurnNow);
		if(redTurnNow)
			chevalet.SendMessage("PageTurn", 1f);
		else
			chevalet.SendMessage("PageTurn", 0.5f);
		
		// The flag flips after the messages, so LoadStone and PageTurn receive the side that is
		// playing now; the next call serves the other side.
		redTurnNow = !redTurnNow;
	}

	public void ImDone(){
		doneSystems ++;
		//quant les 5 systemes ont finit ils envoient ImDone
		if(doneSystems>4 ) {
			// The stone, the cuckoo, the grid, the croco and the guys each report once; the fifth
			// ImDone closes the turn, and the counter resets before NewTurn.
			doneSystems = 0;
			NewTurn();
		}

	}
#endregion
// end de la section gameplay functions

#region Gestion Scène 
	
	//envois du game jusqua initialisation

	public IEnumerator ResetGame(){
		CountDowning = false;
		cards.SendMessage("Fade2Black", 0.4f);
		// The scene is cleared only after the 0.4 s fade to black, so the reset is hidden from
		// view.
		yield return new WaitForSeconds(0.4f);
		BroadcastMessage("ResetMNGR", SendMessageOptions.DontRequireReceiver);
		chevalet.SendMessage("ResetMe", SendMessageOptions.DontRequireReceiver);
		sono.SendMessage("ResetMe", SendMessageOptions.DontRequireReceiver);
		doneSystems = 0;
		DestroyStones();
		yield return new WaitForSeconds(0.1f);
		cards.SendMessage("Fade2Transp", 0.5f);
		// Red is restored before NewTurn, so a reset game always opens on red's turn.
		redTurnNow = true;
		NewTurn();
		sono.SendMessage("PlayCap");
		print("resetted game");
	}

	
	public void DestroyStones(){
		GameObject[] stones = GameObject.FindGameObjectsWithTag("Stone");
		foreach(GameObject Stone in stones) Destroy(Stone);
	}


	//debut au menu
	public IEnumerator StartAtMenu(){
		// With dontmanagecamera set, the camera keeps whatever position it was placed at.
		if(!dontmanagecamera) Camera.main.transform.position = menuCampos.position;
		mainLight.SendMessage("MenuDir");
		menuMNGR.SendMessage("StartMenuAnim");
		yield return new WaitForSeconds(0.15f);
		cards.SendMessage("Msk2Transp", 0.5f);
	}

	//envois du game vers Menu mais saut le temps de camera
	public IEnumerator GoToMenu(){
		// Clearing the flag first stops a pending inactivity countdown from starting a second
		// GoToMenu during this fade.
		CountDowning = false;
		cards.SendMessage("Fade2Black", 0.4f);
		StopGameSound();
		yield return new WaitForSeconds(0.4f);
		
		guysMNGR.SendMessage("StopIdleRoutines");
		crocoMNGR.SendMessage("Mutecrocotail");

		if(!dontmanagecamera) Camera.main.transform.position = menuCampos.position;
		mainLight.SendMessage("MenuDir");
		// The mask goes black and the fade clears almost at once, so after the camera jump only
		// the mask reveal at 0.15 s is visible.
		cards.SendMessage("MskBlack");
		cards.SendMessage("Fade2Transp", 0.01f);

		compteur.BroadcastMessage("ResetCounter", SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds(0.15f);
		cards.SendMessage("Msk2Transp", 0.5f);
		menuMNGR.SendMessage("StartMenuAnim");
		BroadcastMessage("ResetMNGR", SendMessageOptions.DontRequireReceiver);
		doneSystems = 0;
		DestroyStones();
		redTurnNow = true;
		print("resetted game to menu");
	}

	//envois le menu vers le debut du game
	public IEnumerator GoToGame(){
		dogPoster.SendMessage("resetposecycle");
		guysMNGR.SendMessage("StartIdleRoutines");
		crocoMNGR.SendMessage("Unmutecrocotail");
		cards.SendMessage("Msk2Black", 0.5f);
		menuMNGR.SendMessage("StopMenuAnim");
		// The camera moves only once the 0.5 s mask has covered the screen.
		yield return new WaitForSeconds(0.8f);
		
		if(!dontmanagecamera) Camera.main.transform.position = playCampos.position;
		mainLight.SendMessage("GameDir");

		cards.SendMessage("Msk2Transp", 0.5f);
		yield return new WaitForSeconds(0.4f);
		StartGameSound();

		NewTurn();
	}

	//démarre direct en jeu sans menu 
	public IEnumerator StartAtGame(){
		guysMNGR.SendMessage("StartIdleRoutines");
		crocoMNGR.SendMessage("Unmutecrocotail");

		if(!dontmanagecamera) Camera.main.transform.position = playCampos.position;
		
		cards.SendMessage("Msk2Transp", 0.5f);
		yield return new WaitForSeconds(0.4f);
		StartGameSound();
		NewTurn();
	}

#endregion
//fin section gestion scènes

#region music / sono

	public void StartGameSound(){
		source.Play();
		StartCoroutine(RoutineCheckPcm());
	}
	public void StopGameSound(){
		source.Stop();
		RoutinePcmB = false;
	}


#region gameplay

//verifie la timeposition de la song
	public IEnumerator RoutineCheckPcm(){
		// RoutinePcmB keeps a single polling loop alive; StopGameSound clears it so the loop exits
		// at its next check, within 0.55 s.
		if(RoutinePcmB) yield break;
		RoutinePcmB = true;
		int nowPcm = 0;
		while(RoutinePcmB){
			nowPcm = source.timeSamples;
			// The windows are in samples, not seconds: at 44100 Hz, 4600000 falls near 104 s. The
			// ranges hold only for the clip on this AudioSource and its sample rate.
			if(nowPcm > 4600000 && nowPcm < 4850000) sono.SendMessage("PlayHpRandom", new Vector2(0.2f,0.75f));
			else if(nowPcm > 8200000 && nowPcm < 8800000) sono.SendMessage("PlayHpRandom", new Vector2(0.3f,0.9f));
			else if(nowPcm > 11950000 && nowPcm < 12500000) sono.SendMessage("PlayHpRandom", new Vector2(0.3f,0.9f));
			else sono.SendMessage("StopHpRandom");
			  // Each pass re-sends Play or Stop, so the crowd effect starts or stops at most 0.55
			  // s after its window opens or closes.
			  yield return new WaitForSeconds(0.55f);
		}
	}
#endregion

#endregion

#region screensaver system!
	
	//compteur avant de retourner menu si pas d'input ? 
	public IEnumerator CountDownExit(float timelimit){
		
		//si ya deja un compteur on retour
		if(CountDowning){
			// A second call only refills the time left and returns, so any input that restarts the
			// countdown extends the running loop instead of starting a parallel one.
			countdown = timelimit;
			yield break;
		}
		CountDowning = true;
		
		
		countdown = timelimit;
		while(countdown>0){
			// The countdown counts whole seconds: a limit of 2.5 waits three ticks (2.5, 1.5, 0.5)
			// before returning to the menu.
			countdown--;
			yield return new WaitForSeconds(1f);
			// ResetGame and GoToMenu clear CountDowning, which ends the loop here after its
			// current one-second wait.
			if(!CountDowning) yield break;
		}
		StartCoroutine(GoToMenu());
	}

	// Update is called once per frame
	public void Update () {
		if(checkAudioPCM){
			Debug.Log(source.timeSamples);
			checkAudioPCM = false;
		}
	}
	
#endregion
}
