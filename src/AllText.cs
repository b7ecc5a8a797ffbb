/// <summary>
/// The game's texts. AllTextEng.init() fills them in English before the first one is read.
/// </summary>
public class AllText {

	/// <summary>
	/// A static constructor runs before any static field of AllText is first read, so reading any
	/// text is enough to have AllTextEng.init() fill it.
	/// </summary>
	static AllText() { AllTextEng.init(); }

	/// <summary>
	/// Mission.getName takes the upper-case mission texts in its own id order, which differs from
	/// the order declared here.
	/// </summary>
	public static string money, starPoint, starPoinUnlock, hoanthanh, deunlock, getMore, update, updateNow, upgradeHp,
		shopInfo1, shopInfo2, shopInfo3, gift, receive, internet, tryagain, x2Money_complete, x2Time_comeplete, bought,
		restorePurchase, loginGameCenter, loginPlayGame,
		SONGSOT, TIEUDIET, KHONGSUDUNG, TIMHIEUHANHTINH, KHONGMATMAU, KHONGDICHUYEN, KHONGBOSOTSAO, ANHETSAO,
		TIEUDIETBOSS, TREN80, DONUSEITEM, DONUSELUUDA, DONUSESHIELD;

	public static string[] b0, b1, b2, b3, b4, planetLeve, unlockGunInfo, planetName, tut1, tut2, tut3, updateGun, demo,
		decription1, decription2, decription3, decription4, decription5, decription6, decription7, decription8,
		decription9, decription10, decription11, itemInfo;

	public static string[][] description;
}
