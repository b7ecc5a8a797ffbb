/*
 * Drives a cooldown overlay: setCoolDown empties the second child's Image fill, Update refills it
 * at 1/cool per second, and isWaiting stays true until the fill reaches 1. For example, cool 4
 * refills 0.25 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cooldown : MonoBehaviour {


    float cool;
    Image img;
    bool isWait = false;

    public bool isWaiting() {
        return isWait;
    }

    public void setCoolDown(float c) {
        cool = c;
        img.fillAmount = 0;
    }

    void Start() {
        img = transform.GetChild(1).GetComponent<Image>();
    }

    // Update is called once per frame
    void Update() {
        if (img.fillAmount != 1 && img != null) {
            isWait = true;
            img.fillAmount += (1 / cool) * Time.deltaTime;
        } else {
            isWait = false;
        }
    }
}
