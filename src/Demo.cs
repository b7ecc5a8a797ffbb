/*
 * Runs an intro slideshow. Start fills seven child Text labels from AllText.demo, hides them and
 * their parents, and shows the first child group. setFadeOut reveals that group's children maxTime
 * seconds apart, then advances step and calls itself until step reaches 5. At that point close
 * marks the demo as seen, starts the tutorial and destroys this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Demo : MonoBehaviour {

	float timeStep;
	int step = 0;

	float maxTime;
	void Start () {
		Fader.Instance.FadeOut(2);
		maxTime = 3;
		Text[] text = GetComponentsInChildren<Text>();
		for(int i=0;i<7;i++){
			text[i].text = AllText.demo[i];
			text[i].gameObject.SetActive(false);
			text[i].transform.parent.gameObject.SetActive(false);
		}
		transform.GetChild(0).gameObject.SetActive(true);
		StartCoroutine(setFadeOut());
		
	}
	IEnumerator setFadeOut(){
		yield return new WaitForSeconds(1);
		for (int i=0; i<transform.GetChild(step).childCount; i++) {
			transform.GetChild(step).GetChild(i).gameObject.SetActive(true);
			yield return new WaitForSeconds(maxTime);
		}
		yield return new WaitForSeconds(2);
		step ++;
		if(step==5){
			// close is started on Main's instance instead of this object, whose coroutines stop
			// once it is destroyed.
			Fader.Instance.FadeIn(1).StartCoroutine(Main.getInstance(), close()).FadeOut(1);
			yield return null;
		}else{
			transform.GetChild(step).gameObject.SetActive(true);
			transform.GetChild(step).gameObject.AddComponent<ImageTextFadeIn>();
			StartCoroutine(setFadeOut());
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	IEnumerator close(){
		yield return new WaitForSeconds(0);
		Main.isStartDemo = false;
		Rms.saveRMSInt("demo",1);
		Main.getInstance().setTutorial();
		Destroy(gameObject);
	}
}
