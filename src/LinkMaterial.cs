using UnityEngine;

/// <summary>
/// The materials of a planet model on the menu, so the menu can tint a locked planet black.
/// </summary>
public class LinkMaterial : MonoBehaviour {

	public Material[] material;

	void Awake() {
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		material = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; i++) {
			material[i] = renderers[i].material;
		}
	}

	/// <summary>Clears the locked tint after the unlock animation.</summary>
	public void clear() {
		foreach (Material mat in material) {
			mat.color = Color.white;
		}
	}
}
