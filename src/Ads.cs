/// <summary>
/// Starts the ad service. The ad stand-in needs no start-up, so there is nothing to prepare here.
/// </summary>
public class Ads {

	public static void initAdmob() {
	}
}
