using UnityEngine;

/// <summary>
/// The highlight on an item slot.
/// </summary>
public class FocusEff : MonoBehaviour {

	/// <summary>Restarts the highlight's particles.</summary>
	public void setEffect() {
		Lib.reActiveParticle(gameObject);
	}
}
