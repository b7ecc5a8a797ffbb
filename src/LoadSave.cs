/*
 * Runs a loading screen that connects to the game service at start and then leaves for a level.
 * The level is loaded when the shared save-load flag is set, when the player disconnects, or after
 * five seconds without a connection. Once connected, it waits five seconds before asking Data to
 * load save data.
 */
using UnityEngine;
public class LoadSave : MonoBehaviour {
	private float timeCount = 0;
	private bool isConnect;
	void Start () {
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		UM_GameServiceManager.Instance.Connect();
	}

	void OnDestroy() {
		// Unsubscribes so the static events stop calling into a destroyed object.
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
	}

	private void OnPlayerConnected() {
		isConnect = true;
		if (Rms.loadRMSInt("LoadGame") == 1) {
			Data.getInstance().isFinish = true;
		}
	}
	private void loadGame() {

		// The stored value is inverted: 1 turns the flag off, and any other value turns it on.
		Main.isStartDemo = Rms.loadRMSInt("demo") == 1 ? false : true;

		Main.isTutorial = Rms.loadRMSInt("tutorial") == 1 ? false : true;
		if (Main.isStartDemo || Main.isTutorial) {
			
			Fader.Instance
				.FadeIn (1)
				.LoadLevel ("level0")
				.FadeOut (1);
		} else {
			
			Fader.Instance
				.FadeIn (1)
				.LoadLevel ("main")
				.FadeOut (1);
		}
	}
	private void OnPlayerDisconnected() {
		// An inactive loading screen has already started the load.
		if (!this.gameObject.activeSelf) return;
		this.gameObject.SetActive(false);
		loadGame ();
	}
	// Update is called once per frame
	void Update () {
	
		if(Data.getInstance().isFinish)
		{
			// Deactivating stops further Update calls, so the load starts only once from here.
			this.gameObject.SetActive(false);
			loadGame ();
			return;
		}
		if (isConnect) {
			timeCount += Time.deltaTime;
			if (timeCount > 5) {
				// The large negative value keeps the five-second branch from firing again.
				timeCount = -10000;
				Data.getInstance().loadSaveData();
			}
		} else {
			timeCount += Time.deltaTime;
			if (timeCount > 5) {
				timeCount = -10000;
				this.gameObject.SetActive(false);
				loadGame();
			}
		}


	}
}
