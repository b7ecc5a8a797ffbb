/// <summary>
/// The red flash when the player is hit (Main.bloodFlash): shown at once and faded out, as the time
/// bomb's splash is.
/// </summary>
public class BloodFlash : SplashColor {
}
