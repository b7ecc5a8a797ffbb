/*
 * Bobs a UI element up and down: each frame moves its anchored y by 25 units per second and flips
 * the direction every half second.
 */
using UnityEngine;

public class ArrowHint : MonoBehaviour
{
	private RectTransform rect;

	private float timeMove;

	private bool up;

	private void Start()
	{
		this.rect = GetComponent<RectTransform>();
	}

	private void Update()
	{
		this.timeMove += Time.deltaTime;
		// Resetting the timer to zero drops any overshoot; each half-swing covers roughly 12.5
		// units.
		if (this.timeMove > 0.5f)
		{
			this.timeMove = 0f;
			this.up = !this.up;
		}
		if (this.up)
		{
			Vector3 anchoredPosition = this.rect.anchoredPosition;
			anchoredPosition.y += Time.deltaTime * 25f;
			this.rect.anchoredPosition = anchoredPosition;
		}
		else
		{
			Vector3 anchoredPosition = this.rect.anchoredPosition;
			anchoredPosition.y -= Time.deltaTime * 25f;
			this.rect.anchoredPosition = anchoredPosition;
		}
	}
}
