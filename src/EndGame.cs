/*
 * Drives the end-of-level panel. Awake caches child transforms and clears the jump flags. setWin
 * chooses the win or lose view, setArrayWin and setMoney supply the mission results and payout,
 * and unlockGun queues a gun reveal. Update counts the shown score toward the payout, grows Home
 * and Restart once timeEnable passes, and on a win lights missions one by one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class EndGame : MonoBehaviour {
	Transform effect;
	public bool isWin = false;
	GameObject win,lose;
	int[] arrayWin;
	string[] arrayInfo;
	Text score;
	float money=0;
	float totalMoney = 0;
	float delay;
	int sub;

	float tt = 0;
	float timeEnable = 2;
	Transform home,restart;
	/// <summary>
	/// info needs an entry for each Mission child, and a needs at least four entries for the m0–m3
	/// loop. count is how many entries equal 1.
	/// </summary>
	public void setArrayWin(int[] a,string[] info){
		arrayWin = a;
		arrayInfo = info;
		Transform mission = transform.Find("Mission");
		int count = 0;
		for(int k=0;k<mission.childCount;k++){
			mission.GetChild(k).GetComponent<Text>().text = info[k];
			mission.GetChild(k).GetComponent<Text>().color = Color.grey;
			
		}
		for(int i=0;i<a.Length;i++){
			if(a[i]==1){
				count++;
			}
		}
		if(GetComponentInChildren<starFxController>()!=null){
			GetComponentInChildren<starFxController>().ea = count;
		}
		if(count>=1 && !Main.isTutorial){
			if(MainUI.currLevel<MainUI.lockMap[MainUI.currPage].Length-1 && MainUI.lockMap[MainUI.currPage][MainUI.currLevel+1]== true){
				MainUI.jumToNextLevel = true;
				Rms.saveRMSInt("jumToNextLevel",1);
			}
			// check stays true only when no level on the current page has a true lockMap entry.
			bool check = true;
			for(int i=0;i<MainUI.lockMap[MainUI.currPage].Length;i++){
				if(MainUI.lockMap[MainUI.currPage][i]==true){
					check = false;
				}
			}
			
			// Jumping to the next page also needs the stars, including this run's count, to reach
			// the page's requirement.
			if(check && MainUI.getTotalStar()+count>=MainUI.starRequire[MainUI.currPage] && MainUI.lockMap[MainUI.currPage+1][0]==true && MainUI.lockMap[MainUI.currPage][MainUI.levelPlanet[MainUI.currPage].Length-1]==false){
				MainUI.jumToNextPage = true;
				Rms.saveRMSInt("jumToNextPage",1);
				Rms.saveRMSInt("totalStar",MainUI.getTotalStar());
				
			}
			for(int i=0;i<4;i++){
				int temp = Rms.loadRMSInt("m"+i);
				if(a[i]==1 && temp!=1){
					Rms.saveRMSInt("m"+i,1);
				}
			}
			Rms.saveRMSInt("missionComplete",1);
			MainUI.missionComplete = a;
		}
	}
	
	void Awake(){
		home = transform.Find("Home");
		restart = transform.Find("Restart");
		MainUI.jumToNextLevel = false;
		MainUI.jumToNextPage = false;
		effect= transform.Find("Complete/Effect");
		win = transform.Find("Complete").gameObject;
		lose = transform.Find("Lose").gameObject;
		score = transform.Find("Score").GetComponentInChildren<Text>();
		score.text = money+"";

	}
	static int deadCount = 0;
	
	
	public void setMoney(int mn){
		totalMoney = mn;
	}
	void Start () {
		
	}

	/// <summary>
	/// Grows by 5 units per second, so a scale of zero reaches one in about 0.2 seconds.
	/// </summary>
	void scaleToOne(Transform tr){
		if(tr.localScale.x<1){
			tr.localScale = Vector3.MoveTowards(tr.localScale,Vector3.one,5*Time.deltaTime);
		}else{
			tr.localScale = Vector3.one;	
		}
	}
	// Update is called once per frame
	void Update () {
		tt += Time.deltaTime;
		if(tt > timeEnable){
			scaleToOne(home);
			scaleToOne(restart);
		}
			
		if(isWin){
			
			if(money!=totalMoney){
				// Lerp closes a fraction of the gap each frame and never lands exactly, so the
				// snap within 1 finishes the count.
				money = Mathf.Lerp(money,totalMoney,5*Time.deltaTime);
				if(Mathf.Abs(money-totalMoney)<=1){
					money = totalMoney;
				}
			}

			// The multiplier shows only from 2 up, so with the doubling one lit mission displays
			// x2.
			int subFake = sub;
			if(InApp.alreadyX2Money){
				subFake = sub*2;
			}
			score.text = (int)money+(subFake<2 ? "" : "x"+subFake);
			effect.Rotate(new Vector3(0, 0, 100* Time.deltaTime));
			delay +=Time.deltaTime;
			if(delay > 0.5f){
				delay = 0;
				Transform mission = transform.Find("Mission");
				for(int i=0;i<arrayInfo.Length;i++){
					
					// Lighting at most one grey mission per half second staggers the reveal and
					// raises sub by one each time.
					if(arrayWin[i]==1 && mission.GetChild(i).GetComponent<Text>().color==Color.grey){
						
						mission.GetChild(i).GetComponent<Text>().color = Color.white;
						sub++;
						break;
					}
				}
			}					
		}else{
			if(money!=totalMoney){
				money = Mathf.Lerp(money,totalMoney,20*Time.deltaTime);
				if(Mathf.Abs(money-totalMoney)<=100){
					money = totalMoney;
				}
			}
			score.text = (int)money+"";
		}
	}
	IEnumerator IUnlockgun(int gun){
		int star = 0;
		for(int i=0;i<arrayWin.Length;i++){
			if(arrayWin[i]==1){
				star++;
			}
		}
		// With three completed missions this waits 1.5 + 3*0.5 = 3 seconds.
		yield return new WaitForSeconds(1.5f+star*0.5f);
		transform.Find("Mission").gameObject.SetActive(false);
		transform.Find("Score").gameObject.SetActive(false);
		GameObject gObj = transform.Find("Complete/Star/bone/StarAll").GetChild(4).gameObject;
		gObj.SetActive(true);
		gObj.transform.Find("Image").gameObject.SetActive(false);
		gObj.GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex",LoadResources.spriteGun[gun-1]);
		gObj.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex",LoadResources.spriteGun[gun-1]);
		yield return new WaitForSeconds(0.3f);
		gObj.transform.Find("Image").gameObject.SetActive(true);
		
		gObj.GetComponentInChildren<Text>().text = "UNLOCK "+Gun.getGun(gun).getName().ToUpper();
		gObj.GetComponent<AudioSource>().Play();
		
		
	}
	public void unlockGun(int gun){
		Rms.saveRMSInt("gunUnlockNew"+gun,1);
		StartCoroutine(IUnlockgun(gun));
		// This holds back Home and Restart for the reveal, but setWin(true) resets the delay to 2,
		// so unlockGun must be called after it.
		timeEnable = 3;
	}
	public void setWin(bool w){
		if(w){
			timeEnable = 2;
			isWin = true;
			win.SetActive(true);
			lose.SetActive(false);
			home.localScale = Vector3.zero;
			restart.localScale = Vector3.zero;
		}else{ 
			isWin = false;
			win.SetActive(false);
			lose.SetActive(true);
		}
	}
	
}
