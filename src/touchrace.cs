/*
 * Drives a timed shooting round and the menu buttons through PlayerPrefs keys shared with other
 * scripts. In a gameplay scene, Start resets health, score and counters, rolls a head-shot or
 * plain mission with its enemy count and time limit, and starts a once-per-second countdown
 * (loopy) that then hands off to the round timer (timeClock). Update watches the GameOver key,
 * shows the matching end panel once and credits earnings, and scoreloopy then counts the shown
 * score up. Every frame, touches are raycast from Camra: a touch-down dims a button, and the touch
 * end or cancel runs its action. Coroutines delay scene loads and pausing.
 */
using UnityEngine;
using System.Collections;

public class touchrace : MonoBehaviour {
/// <summary>
/// pause and unpause reflect the menu volume state, and ads is activated once by
/// levelSelectionCall.
/// </summary>
public GameObject pause,ads,unpause;
	public Camera Camra;
	private RaycastHit hit;
	private Ray myRay;
	public Touch touch;
	/// <summary>
	/// Countdown value used by loopy; it starts at 3 and goes negative on the step that begins the
	/// round.
	/// </summary>
	private int _count=3;
	public TextMesh _CountDown;
	public Transform back_ground;
	public AudioClip adioCountDown;
	/// <summary>
	/// Starts true and is cleared the first time GameOver is non-empty, so the end-of-round block
	/// in Update runs only once per scene load.
	/// </summary>
	private bool _GameOverFlag=true;
	public Transform pauseDialog,pausebutton,loading;
	// Use this for initialization
	void Start () {
		// Keeps the device display from dimming in every scene, including the menu.
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		// Round setup runs only outside the menu scene; in Main Menu no countdown or timer starts,
		// and Update only handles Escape and the menu buttons.
		if(Application.loadedLevelName!="Main Menu"){
		// Health starts at 5; Update scales the health bar by 0.2 per point, so full health gives
		// an x scale of 1.0.
		PlayerPrefs.SetFloat("health",5);
		PlayerPrefs.SetInt("GamePlayScore",0);
		PlayerPrefs.SetInt("headshots",0);
		// Integer Random.Range excludes its upper bound, so headshotORnot is 0 or 1, and that
		// picks the mission type.
		PlayerPrefs.SetInt("headshotORnot",Random.Range(0,2));
		// Head-shot mission: 1 to 3 enemies at 22 s each, so 3 enemies give 66 s. Plain mission: 2
		// to 7 enemies at 14 s each, so 7 give 98 s.
		if(PlayerPrefs.GetInt("headshotORnot")==0){
			enemyCount = Random.Range(1,4);
			time = enemyCount*22;
		}else{
			enemyCount = Random.Range(2,8);
			time = enemyCount*14;
		}
		// EnemyCount is the remaining-enemies counter; Update ends the round as won once it drops
		// to 0 or below.
		PlayerPrefs.SetInt("EnemyCount",enemyCount);
		if(PlayerPrefs.GetInt("headshotORnot")==0){
			missionObjective.text = "Shoot "+enemyCount.ToString()+" enemies with head shots in "+time+" sec";

		}else{
			missionObjective.text = "Shoot "+enemyCount.ToString()+" enemies in "+time+" sec";

		}
		// Cleared before the round starts, because Update treats any non-empty GameOver value as
		// the end of the round.
		PlayerPrefs.SetString("GameOver",string.Empty);

		// Right after EnemyCount is set to enemyCount this shows zero killed, for example "0 / 3".
		totalDeer.text = (enemyCount-PlayerPrefs.GetInt("EnemyCount")).ToString()+" / "+enemyCount.ToString();
		deerLeft.text = PlayerPrefs.GetInt("EnemyCount").ToString();
		// GameOver was just cleared, so this resets WrongGearDecreaseSpeed to 0.
		if(PlayerPrefs.GetString("GameOver")==string.Empty){
			PlayerPrefs.SetInt("WrongGearDecreaseSpeed",0);
		}

		PlayerPrefs.SetInt("shootnow",0);
		PlayerPrefs.SetInt("zoomnotzoom",0);
	// Starts the countdown: it records the level time in differenceTime, shows the countdown text,
	// plays its sound and schedules loopy every second, starting one second from now.
	if(_count==3){
			PlayerPrefs.SetFloat("differenceTime",Time.timeSinceLevelLoad);
			_CountDown.gameObject.SetActive(true);
			audio.PlayOneShot(adioCountDown);
			PlayerPrefs.SetInt("startCounting",1);
			InvokeRepeating("loopy",1f,1f);
	}
		}

	}
	/// <summary>
	/// Runs every second once the round starts. With time 22, the label reads 21, 20, … 1, and the
	/// 22nd call sets GameOver to TimesUp, shows 0 and stops itself.
	/// </summary>
	void timeClock(){
		time--;
		if(time>0){
			timeRemaining.text = time.ToString();
		}else{
			PlayerPrefs.SetString("GameOver","TimesUp");
			timeRemaining.text = "0";
			CancelInvoke("timeClock");
		}
	}
	/// <summary>
	/// Four calls one second apart: _count goes to 2 and 1 (shown as numbers), then 0 (shown as
	/// "KILL !"), then -1. That last step sets race, hides the countdown, background and objective,
	/// activates every child of this object and swaps the countdown for timeClock.
	/// </summary>
	void loopy(){
		
		_count--;
		if(_count > 0){
			_CountDown.text = _count.ToString();
		}else if(_count == 0){
			_CountDown.text = "KILL !";
		}else{
			PlayerPrefs.SetInt("race",1);
			_CountDown.gameObject.SetActive(false);
			back_ground.gameObject.SetActive(false);
			missionObjective.gameObject.SetActive(false);
			for(int i=0;i<transform.childCount;i++)
				transform.GetChild(i).gameObject.SetActive(true);
			// CancelInvoke with no argument stops every invoke on this component, loopy included,
			// before timeClock is scheduled.
			CancelInvoke();
			InvokeRepeating("timeClock",1f,1f);
		}
		
	}
	/// <summary>
	/// Score currently shown on the end panel; it starts at 0 on each scene load and is counted up
	/// by scoreloopy.
	/// </summary>
	int tempScore;
	public AudioClip adio;
	/// <summary>
	/// Raises tempScore by one per call and shows it as "$ n" until it equals GamePlayScore. It
	/// then plays the child animation and cancels all invokes, which also stops timeClock if it is
	/// still running.
	/// </summary>
	void scoreloopy(){
		if(tempScore != PlayerPrefs.GetInt("GamePlayScore")){
			tempScore++;
		_GameOverUI.transform.GetChild(4).GetChild(0).GetComponent<TextMesh>().text = "$ "+tempScore.ToString();
		}else{
			_GameOverUI.transform.GetChild(4).GetChild(0).GetComponent<TextMesh>().text = "$ "+tempScore.ToString();
			_GameOverUI.transform.GetChild(4).GetChild(0).GetChild(0).animation.Play();
			CancelInvoke();
		}
	}
	static bool addFlag = true;
	int myTouchCount;
	public TextMesh totalDeer;
	public TextMesh timeRemaining,deerLeft;
	public int enemyCount;
	public TextMesh missionObjective;
	public int time;
	public GameObject _GameOverUI;
	public Transform healthbar;
	void Update(){
		if(Application.loadedLevelName!="Main Menu"){
		// Only the x scale follows health; y and z stay fixed.
		healthbar.localScale = new Vector3(0.2f*PlayerPrefs.GetFloat("health"),0.848012613f,0.848012613f);
		// Tested for exact equality. Health starts at 5 and drops in steps of 0.25, which float
		// arithmetic represents exactly, so 20 hits land on 0.
		if(PlayerPrefs.GetFloat("health")==0)
        {
			PlayerPrefs.SetString("GameOver","Crashed");
		}
		totalDeer.text = (enemyCount-PlayerPrefs.GetInt("EnemyCount")).ToString()+" / "+enemyCount.ToString();
		// Checked after the health test, so when both hold in the same frame, LevelCompleted
		// replaces Crashed.
		if(PlayerPrefs.GetInt("EnemyCount")<=0){
			PlayerPrefs.SetString("GameOver","LevelCompleted");
		}
		// _GameOverFlag is cleared first, so later frames skip this block while GameOver stays
		// set.
		if (_GameOverFlag&&PlayerPrefs.GetString("GameOver") !=string.Empty) {
						_GameOverFlag=false;
						AdMediator.showInterstitial();

						// Hides the gameplay children that loopy activated.
						for (int i=0; i<transform.childCount; i++) {
								transform.GetChild(i).gameObject.SetActive(false);
						}
						// End panels are chosen by child index of _GameOverUI: 0 for completed, 1
						// for time up, 3 for crashed, 2 for wrong shot.
						if (PlayerPrefs.GetString ("GameOver") == "LevelCompleted") {
								_GameOverUI.transform.GetChild (0).gameObject.SetActive (true);
								_GameOverUI.transform.GetChild (7).GetChild (0).gameObject.SetActive (true);
				// Each level has its own completion counter and unlocks one more level only on an
				// exact count (5, 8, 12, 15 and 20 for levels 1 to 5) while UnlockedLevel is below
				// 6. For example, the eighth level-2 win raises UnlockedLevel once, and later wins
				// do not.
				if (PlayerPrefs.GetInt ("Level") == 1) {
					PlayerPrefs.SetInt ("TRWCount", PlayerPrefs.GetInt ("TRWCount") + 1);
										if (PlayerPrefs.GetInt ("TRWCount") == 5&&PlayerPrefs.GetInt ("UnlockedLevel") < 6)
							PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
								} else if (PlayerPrefs.GetInt ("Level") == 2) {
					PlayerPrefs.SetInt ("TRWCount2", PlayerPrefs.GetInt ("TRWCount2") + 1);
					if (PlayerPrefs.GetInt ("TRWCount2") == 8&&PlayerPrefs.GetInt ("UnlockedLevel") < 6)
						PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
								} else if (PlayerPrefs.GetInt ("Level") == 3) {
					PlayerPrefs.SetInt ("TRWCount3", PlayerPrefs.GetInt ("TRWCount3") + 1);
					if (PlayerPrefs.GetInt ("TRWCount3") == 12&&PlayerPrefs.GetInt ("UnlockedLevel") < 6)
						PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
								} else if (PlayerPrefs.GetInt ("Level") == 4) {
					PlayerPrefs.SetInt ("TRWCount4", PlayerPrefs.GetInt ("TRWCount4") + 1);
					if (PlayerPrefs.GetInt ("TRWCount4") == 15&&PlayerPrefs.GetInt ("UnlockedLevel") < 6)
						PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
								}else if(PlayerPrefs.GetInt ("Level") == 5){
					PlayerPrefs.SetInt ("TRWCount5", PlayerPrefs.GetInt ("TRWCount5") + 1);
					if (PlayerPrefs.GetInt ("TRWCount5") == 20&&PlayerPrefs.GetInt ("UnlockedLevel") < 6)
						PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
								}
						} else if (PlayerPrefs.GetString ("GameOver") == "TimesUp") {
								_GameOverUI.transform.GetChild (1).gameObject.SetActive (true);
						} else if (PlayerPrefs.GetString ("GameOver") == "Crashed") {
								_GameOverUI.transform.GetChild (3).gameObject.SetActive (true);
						} else if (PlayerPrefs.GetString ("GameOver") == "WrongShot") {
								_GameOverUI.transform.GetChild (2).gameObject.SetActive (true);
						}
						_GameOverUI.SetActive (true);
						// GamePlayScore is added to TotalEarning before the total is shown, so the
						// displayed total includes this round.
						PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") + PlayerPrefs.GetInt ("GamePlayScore"));
						_GameOverUI.transform.GetChild (4).GetChild (1).GetComponent<TextMesh> ().text = PlayerPrefs.GetInt ("headshots").ToString ();
						_GameOverUI.transform.GetChild (4).GetChild (2).GetComponent<TextMesh> ().text = "$ " + PlayerPrefs.GetInt ("TotalEarning").ToString ();
						// Starts the score count-up one second after the end panel appears.
						InvokeRepeating ("scoreloopy", 1f, 0.00005f);
				}
		}else{
			// In the menu scene, the Escape key quits the application.
			if (Input.GetKey(KeyCode.Escape)) { 
				Application.Quit();
			}
		}

		// Touch handling runs in every scene; each touch is raycast from Camra and ignored if it
		// hits no collider.
		for (int i=0; i<Input.touchCount; i++) {
		
				
			touch = Input.GetTouch (i);
			myRay = Camra.ScreenPointToRay (touch.position);
		
			if (Physics.Raycast (myRay, out hit)) {
				// On touch-down, pressed buttons are dimmed to 30% alpha. Shoot and zoom also set
				// shootnow and zoomnotzoom to 1, which Start resets to 0.
				if(Input.GetTouch(i).phase == TouchPhase.Began){
						if(Application.loadedLevelName!="Main Menu"){
				if (hit.collider.tag == "shootButton") {
								PlayerPrefs.SetInt ("shootnow", 1);
								hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,0.3f);
						}
						if (hit.collider.tag == "zoomButton") {
								PlayerPrefs.SetInt ("zoomnotzoom", 1);
								hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,0.3f);
						}
						if (hit.collider.tag == "restartButton") {
								hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,0.3f);
						}
						if(hit.collider.transform==pausebutton){
								pausebutton.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,0.3f);
						}
						}
				}
				// Actions fire on touch end or cancel, and buttons return to full alpha.
				if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled){
						if(Application.loadedLevelName!="Main Menu"){
								if (hit.collider.tag == "race") {
										hit.collider.gameObject.SetActive (false);

								}
						if (hit.collider.tag == "zoomButton") {
				
								hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,1f);
						}
						if (hit.collider.tag == "shootButton") {
				
								hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,1f);
						}
						if (hit.collider.tag == "restartButton") {
								// Time scale is restored before the coroutine starts, because
								// WaitForSeconds counts scaled time and would never finish at a
								// time scale of 0.
								Time.timeScale = 1;
								loading.gameObject.SetActive(true);
								StartCoroutine("waittt");
								hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,1f);
						}
						// Pause shows the dialog and plays its animation. waitact sets the time
						// scale to 0 only after 0.2 s, so the game keeps running briefly while the
						// dialog appears.
						if(hit.collider.transform==pausebutton){
							
							pauseDialog.gameObject.SetActive(true);
							pauseDialog.animation.Play();
							StartCoroutine("waitact");
							pausebutton.GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,1f);
							AdMediator.showInterstitial();
						}
						// Dialog child 0 goes to Main Menu after 1.2 s; child 1 resumes play by
						// restoring the time scale and letting waitt hide the dialog.
						if(hit.collider.transform==pauseDialog.GetChild(0)){
							Time.timeScale = 1;
							loading.gameObject.SetActive(true);
							StartCoroutine("waitttt");
							pauseDialog.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,1f);
						}
						if(hit.collider.transform==pauseDialog.GetChild(1)){
							Time.timeScale = 1;
							StartCoroutine("waitt");
							pauseDialog.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(255/255f,255/255f,255/255f,1f);
						}
						
						// "next" loads Level Selection after 1.2 s through levelSelectionCall.
						if(hit.collider.name=="next"){
							loading.gameObject.SetActive(true);
							StartCoroutine("levelSelectionCall");
						}
						// "nexti" responds only after a completed round: it sets a one-time flag,
						// then reloads the current scene after 2 s.
						if(hit.collider.name=="nexti" && PlayerPrefs.GetString("GameOver") == "LevelCompleted"){
								
							if(PlayerPrefs.GetInt("AdColony")==0){
								print("who are u");
								PlayerPrefs.SetInt("AdColony",1);
							}
							loading.gameObject.SetActive(true);
							StartCoroutine("waittt");
						}
						if(hit.collider.name=="restarti"){
								Time.timeScale = 1;
							loading.gameObject.SetActive(true);
							loading.animation.Play();
							loading.GetChild(0).animation.Play();
								StartCoroutine("waittt");
						}
						// "rateus" and "later" both hide end-panel child 6; "rateus" first opens
						// the store page.
						if (hit.collider.name == "rateus") {
							Application.OpenURL ("https://store.example/apps/details?id=com.example.sniper");
								_GameOverUI.transform.GetChild (6).gameObject.SetActive (false);
						}
						if(hit.collider.name=="later"){
								_GameOverUI.transform.GetChild(6).gameObject.SetActive(false);
						}
						if (hit.collider.name == "FB") {
							Application.OpenURL ("https://social.example/examplegames");
						}
						if(hit.collider.name=="zmenu"){
								loading.gameObject.SetActive(true);
								StartCoroutine("waitttt");
						}
				}else{
					if(hit.collider.name == "play"){
						loading.gameObject.SetActive(true);
						StartCoroutine("levelSelectionCall");
					}
					if(hit.collider.name == "rate"){
						Application.OpenURL ("https://store.example/apps/details?id=com.example.sniper");
					}
					if(hit.collider.name=="moreGames"){
						Application.OpenURL ("https://store.example/apps/developer?id=Example+Studio");
					}
					// Volume toggles the audio key between 0 and 1 and pauses or resumes all
					// AudioListener sound to match; any other stored value does nothing.
					if(hit.collider.name=="Volume"){
						if(PlayerPrefs.GetInt("audio")==0){
							PlayerPrefs.SetInt("audio",1);
							
							AudioListener.pause = true;
							pause.gameObject.SetActive(true);
						}else if(PlayerPrefs.GetInt("audio")==1){
							PlayerPrefs.SetInt("audio",0);
							
							AudioListener.pause = false;
							unpause.gameObject.SetActive(true);
							pause.gameObject.SetActive(false);
						}
					}
				}
					
				}
			}
		}
	}
	/// <summary>
	/// Lets 0.2 s pass at normal speed, then freezes game time; the dialog's resume button and the
	/// scene-changing buttons set it back to 1.
	/// </summary>
	IEnumerator waitact(){
		
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 0;
		StopCoroutine("waitact");
	}
	/// <summary>
	/// Hides the pause dialog after a tiny delay; the time scale must already be 1 for this wait to
	/// end.
	/// </summary>
	IEnumerator waitt(){
		yield return new WaitForSeconds(0.00001f);
		pauseDialog.gameObject.SetActive(false);
		StopCoroutine("waitt");

	}
	IEnumerator waitttt(){
		yield return new WaitForSeconds(1.2f);
		
	Application.LoadLevel("Main Menu");
		
	}
	/// <summary>
	/// On the first call ever (ACU is 0), activates the ads object and sets ACU to 1; later calls
	/// use AdMediator.showInterstitial instead. Either way, Level Selection then loads.
	/// </summary>
	IEnumerator levelSelectionCall(){
		yield return new WaitForSeconds(1.2f);
		if(PlayerPrefs.GetInt("ACU")==0){
			ads.SetActive(true);
			PlayerPrefs.SetInt("ACU",1);
		}else{
			AdMediator.showInterstitial();
		}
		Application.LoadLevel("Level Selection");
	}
	/// <summary>
	/// Reloads the current scene by index after 2 s, which reruns Start and resets the round.
	/// </summary>
	IEnumerator waittt(){
		yield return new WaitForSeconds(2);
		Application.LoadLevel(Application.loadedLevel);
	}
}
