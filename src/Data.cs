/// <summary>
/// The player's progress as the game service keeps it. Loading is reached only when signed in; the
/// game service here is the sign-in stand-in, which never signs in, so no cloud is reached.
/// </summary>
public class Data {

	static Data instance;

	public bool isFinish = false;

	public static Data getInstance() {
		if (instance == null) instance = new Data();
		return instance;
	}

	/// <summary>
	/// Records the game as loaded and lets LoadSave go on; the sign-in stand-in never signs in, so
	/// there is no cloud progress to restore.
	/// </summary>
	public void loadSaveData() {
		Rms.saveRMSInt("LoadGame", 1);
		Rms.update();
		isFinish = true;
	}

	/// <summary>
	/// Saves the progress: the local save is written at once.
	/// </summary>
	public void saveData() {
		Rms.update();
	}
}
