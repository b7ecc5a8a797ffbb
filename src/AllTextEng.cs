/// <summary>
/// Fills the static text fields inherited from AllText with English strings for the game's
/// interface, tutorials, story and objectives. Everything happens inside the static init method,
/// which assigns each field in turn, so these fields only hold the English text after init has run.
/// Several strings are built by concatenating money or starPoint at assignment time, so the order
/// of the assignments matters. The numbered decription arrays are created first and then gathered
/// by reference into the jagged description array.
/// </summary>
public class AllTextEng : AllText
{
	public static void init()
	{
		// money is assigned first because many later strings splice it in with +. Concatenation
		// copies the current value, so a string built before this line would not contain this
		// text, and changing money after init does not change those strings.
		AllText.money = "Titan stone";
		// starPoint must be set before starPoinUnlock further down, because starPoinUnlock is
		// built from it.
		AllText.starPoint = "Star";
		AllText.b0 = new string[]
		{
			"Look at that!",
			"That's a tiny planet",
			"Let's find a landing place"
		};
		AllText.b1 = new string[]
		{
			"Wow, what a giant tree!!!",
			"He is so strong, our bullets can not make him injured, we have to find another way",
			"What is he doing?",
			"Is that his hand? Maybe that is his weakness",
			"Woah, he seem got injured, check it out.",
			"Let's knock him out!"
		};
		AllText.
		b2 = new string[]
		{
			"There're so many creatures are flying on the sky and there's only one of them is standing on the ground",
			"He's flying, we can not shoot",
			"He's following us, let's run away from his sight silently",
			"Look! He stopped,let's  shoot at the jetpack behind him and don't let him know",
			"His jetpack is broken,he can not fly now, let's defeat him"
		};
		AllText.
		b3 = new string[]
		{
			"There's a giant spider is moving around that planet, let's find out how to defeat him",
			"Let's come closer to bait him",
			"It works, shoot at its claw now !"
		};
		AllText.
		b4 = new string[]
		{
			"What a giant monster !,he seems to be the leader of the group",
			"His eyes seems to be his weakness. Let's figure it out"
		};
		// planetLeve holds five single-letter labels, A to E.
		AllText.
		planetLeve = new string[]
		{
			"A",
			"B",
			"C",
			"D",
			"E"
		};
		// Five unlock hints, one for each weapon other than the Laser. updateGun below has six
		// entries because it also covers the Laser.
		AllText.
		unlockGunInfo = new string[]
		{
			"Finish Soyama C to unlock Shotgun",
			"Finish Rodrov B to unlock Missile",
			"Finish Fohiri C to unlock Flamegun",
			"Finish Uprone B to unlock Chainsaw",
			"Finish Theshan B to unlock plasma"
		};
		// Eleven names, the same count as the eleven entries of description below; the last two
		// are both the placeholder Unknown, like decription10 and decription11.
		AllText.
		planetName = new string[]
		{
			"Soyama",
			"Rodrov",
			"Fohiri",
			"Glorth",
			"Uprone",
			"Susmao",
			"Theshan",
			"Zunia",
			"Domega",
			"Unknown",
			"Unknown"
		};
		// The fourth hint inserts money twice; with the value set above it reads "Collect all
		// Titan stone that you see, Titan stone use to upgrade your weapons".
		AllText.
		tut1 = new string[]
		{
			"Use left analog to move",
			"Use right analog to shoot",
			"HP bar is very important and show how strong you are, don't let enemies get close to you if you don't want to run out of HP",
			"Collect all " + AllText.money + " that you see, " + AllText.money + " use to upgrade your weapons",
			"You can switch to another gun, click on the Gun Icon to change",
			"Select support items to help you on fighting, Try to throw grenade by dragging analog",
			"Use healing item to recover your HP",
			"Spacecraft will pick you up after 1 mins, you must survive to come back or stay there to kill all monster",
			"There're too crownd of them, you can not kill them all, let's use the protected shield",
			" Your weapon is broken, let's get out of here, spacecraft came",
			"When mission is completed, the stars that you collected depends on the quests that you finished",
			" click on Home button to go to main menu"
		};
		// tut3 is a single-entry array whose one line embeds money.
		AllText.
		tut3 = new string[]
		{
			"Let your adventure begin at Soyama planet, Collect " + AllText.money + " to upgrade your weapons, goodluck!"
		};
		// Twelve tutorial hints; three of them embed money, so they also depend on money being set
		// above.
		AllText.
		tut2 = new string[]
		{
			"These are the list of planets that you can explore, You have to collect enough Stars to unlock new planets",
			"Each planet has different zones to unlock, Use Arrow button to change the zone",
			"To unlock the new zone, you have to finish all zones before",
			"Each level you will have 4 missions, the Stars you got depend on the missions that you finished",
			"" + AllText.money + " use to upgrade your guns, click on Upgrade button",
			"These are guns that you can carry, more gun will be unlocked when you finished your adventure on that planet",
			"Select Upgrade button to upgrade Laser gun",
			"You need to wait for a while until upgrade process completed",
			"If it's too long with you, you can use " + AllText.money + " to complete the upgrade process immediately by click on Time button",
			"Try to buy and upgrade item, (you won't lose the time to wait),then back to the main menu",
			"Each zone will have 3 levels and need to be unlock, more higher level, more " + AllText.money + " you can earn",
			"Not only weapons but also items you can upgrade too, click on Item button"
		};
		// Six upgrade descriptions; none of them depends on money.
		AllText.
		updateGun = new string[]
		{
			"Upgrade Laser to increase damage, number of bullets and shooting speed",
			"Upgrade Shotgun to increase damage, number of bullets and shooting speed",
			"Upgrade Missile to increase damage, number of bullets and reload speed",
			"Upgrade Flame to increase damage and shooting range",
			"Upgrade Chainsaw to increase damage",
			"Upgrade plasma gun to increase damage and reload speed"
		};
		AllText.
		demo = new string[]
		{
			"15th June 3020, There are so many tiny planets in the galaxy.",
			"Human begin to use artificial satellite to discover these planets, so many special resources are discoverd on these tiny planets",
			"We call it Titan Stone, Titan Stone can be used for researching new energy or making new weapon.",
			"Some discovery spaceship are sent ",
			"...but until now no one come back.",
			"Jonas is a member that has joined to this revolution",
			"...let's see what's going on."
		};
		// The numbered decription arrays are filled before description is built, because
		// description stores references to them. Assigning a new array to one of these fields
		// later would not change what description holds.
		AllText.
		decription1 = new string[]
		{
			"The tiny planet has a special ability about electricity charging, which also is the habitat of some kind of species",
			"In addition to the ability to charge, the animals can proliferate on the planet",
			"The planet has a very strong electric field, be careful!"
		};
		AllText.
		decription2 = new string[]
		{
			"The animals on this planet have very fast speeds and they can fire electric",
			"A large-sized creature has been discovered on this planet, maybe it's a big guy",
			"Human's weapons can not be used on this planet because the electric field is very strong"
		};
		AllText.
		decription3 = new string[]
		{
			"These Small creatures on this planet can use their energy to shoot against the humans",
			"The flowers has ability puffing fire are growing everywhere on this planet",
			"Discovering a giant tree on this planet, the tree roots on the planet are its",
			"" + AllText.money + " appear everywhere on the planet, don't use firepower to attack because they are easily evaporate."
		};
		AllText.
		decription4 = new string[]
		{
			"An beautiful planet but One-eyed monster are living here",
			"Explosions on the planet were discovered by a creature carrying bombs",
			"Both dangerous creatures did appeard on the planet for years"
		};
		AllText.
		decription5 = new string[]
		{
			"This empty planet look very dangerous",
			"We found a flying monster flying, maybe that is the chieftain",
			"This planet is dangerous, but there are many " + AllText.money
		};
		AllText.
		decription6 = new string[]
		{
			"This weird planet is deep down in the ground, worth to discover",
			"The rock-shaped creatures are the owner of the planet, let's kill them all",
			"The rock-shaped creatures can move ,be careful with them"
		};
		AllText.
		decription7 = new string[]
		{
			"The terrain of this planet is so smooth, one more planet is deep down in the ground",
			"Our satellite has found a giant monster on this planet, be careful!",
			"Human's weapon are not allow to be used in this planet because the electric field is too strong"
		};
		AllText.
		decription8 = new string[]
		{
			"A dangerous planet with complex terrain where the spiders dwell",
			"Deadly poison is found on this planet",
			"A giant spider is moving on this planet, looks really scary"
		};
		AllText.
		decription9 = new string[]
		{
			"An dry planet looks like a donut cake, we should take a look",
			"The satellite found a lot of flying monsters on the planet",
			"Be careful of that tornado and the big monsters on this planet ",
			"Flying monsters are carrying bomb, maybe they want to kill themselves",
			"A giant octopus equal to the planet, so scary"
		};
		// decription10 and decription11 each hold four Unknown entries, while the other numbered
		// arrays hold three to five lines each.
		AllText.
		decription10 = new string[]
		{
			"Unknown",
			"Unknown",
			"Unknown",
			"Unknown"
		};
		AllText.
		decription11 = new string[]
		{
			"Unknown",
			"Unknown",
			"Unknown",
			"Unknown"
		};
		// Entries go in the listed order, so description[7] is decription9 and description[8] is
		// decription8. Every other index is its decription number minus one; for example,
		// description[0] is decription1.
		AllText.description = new string[][]
		{
			AllText.decription1,
			AllText.decription2,
			AllText.decription3,
			AllText.decription4,
			AllText.decription5,
			AllText.decription6,
			AllText.decription7,
			AllText.decription9,
			AllText.decription8,
			AllText.decription10,
			AllText.decription11
		};
		// Objective labels. KHONGBOSOTSAO and ANHETSAO embed money, so with the value above they
		// read "Not lost 20 Titan stone" and "Get all Titan stone".
		AllText.SONGSOT = "Waiting spacecraft";
		AllText.TIEUDIET = "Kill all monsters";
		AllText.KHONGSUDUNG = "Not using HP";
		AllText.TIMHIEUHANHTINH = "Dicover new planet";
		AllText.KHONGMATMAU = "Don't get damaged";
		AllText.KHONGDICHUYEN = "Not moving";
		AllText.KHONGBOSOTSAO = "Not lost 20 " + AllText.money;
		AllText.ANHETSAO = "Get all " + AllText.money;
		AllText.TIEUDIETBOSS = "Kill Boss";
		AllText.TREN80 = "HP over 70%";
		AllText.DONUSEITEM = "Not using any item";
		AllText.DONUSELUUDA = "Not using Grenade";
		AllText.DONUSESHIELD = "Not using Shield ";
		// Five item hints, the last of which ends with money.
		AllText.itemInfo = new string[]
		{
			"Grenade use to damage on area",
			"Item use to heal when you lost HP",
			"Shield use to ignore the enemy damage",
			"Time Bomb will slow down time in a short time",
			"Magnet will help you collect " + AllText.money + string.Empty
		};
		// Short labels and prefixes; several carry leading or trailing spaces so they can be
		// joined directly with other text.
		AllText.updateNow = "Fast Upgrade: ";
		AllText.upgradeHp = "Upgrade HP";
		AllText.update = "Upgrade";
		AllText.hoanthanh = "Complete ";
		AllText.deunlock = " to unlock this zone";
		AllText.getMore = "Get more ";
		// Built from starPoint with a leading space. Joined as getMore + 5 + starPoinUnlock, it
		// reads "Get more 5 Star to unlock this planet".
		AllText.starPoinUnlock = " " + AllText.starPoint + " to unlock this planet";
		// Shop and purchase texts. shopInfo1 and x2Money_complete embed money, so they read "X2
		// Titan stone you earned" and "You will get X2 Titan stone in your adventures".
		AllText.shopInfo1 = "X2 " + AllText.money + " you earned";
		AllText.shopInfo2 = "Reduce 1/2 Upgrade time";
		AllText.shopInfo3 = "Remove Ads";
		AllText.gift = "Gift";
		AllText.receive = "You received ";
		// Error and notice messages, stored as plain strings with nothing concatenated.
		AllText.internet = "Connection Error. Check your internet connection and try again.";
		AllText.tryagain = "You had skip video, please try again after 5 minute";
		AllText.x2Money_complete = "You will get X2 " + AllText.money + " in your adventures";
		AllText.x2Time_comeplete = "You will be reduced 1/2 time to upgrade HP or weapon";
		AllText.bought = "Owned";
		AllText.restorePurchase = "Restore Purchase";
		// Leaderboard login prompts, one for Game Center and one for Google Play Games.
		AllText.loginGameCenter = "Login Game Center to view Leaderboards";
		AllText.loginPlayGame = "Login Google Play Games to view Leaderboards";
	}
}
