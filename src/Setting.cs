/// <summary>
/// The player's settings, read from the save.
/// </summary>
public class Setting {

	public static bool isMusicOff = false;
	public static bool isServiceOff = false;

	public static void init() {
		isMusicOff = Rms.loadRMSInt("musicOff") == 1;
		isServiceOff = Rms.loadRMSInt("serviceOff") == 1;
	}
}
