/*
 * Fades the mesh's tint colour in from fully transparent toward its starting alpha, closing about
 * 15% of the remaining gap per second, and stops updating after ten seconds.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	
	Color color;
	float lastAlpha = 0;
	float t = 0;
	
	
	void Start () {
		color = GetComponent<MeshRenderer>().material.GetColor("_TintColor");
		lastAlpha = color.a;
		color = new Color(color.r, color.g, color.b,0);
		GetComponent<MeshRenderer>().material.SetColor("_TintColor",color);
		t = 0;
		
	}
	
	void Update () {
		if (t > 10) {
			return;
		}
		
		t += Time.deltaTime;
		color = new Color(color.r, color.g, color.b,Mathf.Lerp(color.a,lastAlpha,0.15f*Time.deltaTime));
		GetComponent<MeshRenderer>().material.SetColor("_TintColor",color);
	}
}
