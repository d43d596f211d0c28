/*
 * After the base height clamp, also sizes the album art to 72% of the button's width and moves the
 * art down in proportion to its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class PracticeMenuButton : MenuButton {

	[SerializeField]
	RawImage albumImage;

	public override void AdjustFromParent()
	{
		base.AdjustFromParent();

		// Transform album art's size to be comfortably centered in the selection button
		float maxAlbumArtWidth = 0.72f;
		float albumYOffsetMultiplier = 0.17f;

		var parentRectTransform = GetComponent<RectTransform>();
		var albumRectTransform = albumImage.GetComponent<RectTransform>();
		var albumSizeDelta = albumRectTransform.sizeDelta;
		albumSizeDelta.x = parentRectTransform.sizeDelta.x * maxAlbumArtWidth;
		albumRectTransform.sizeDelta = albumSizeDelta;
		var albumPosition = albumRectTransform.transform.localPosition;
		// For example, a button width of 300 gives an art width of 216, and an art height of 200
		// gives a y position of −(200 × 0.72 × 0.17) = −24.48.
		albumPosition.y = -(albumSizeDelta.y * maxAlbumArtWidth * albumYOffsetMultiplier);
		albumRectTransform.transform.localPosition = albumPosition;
	}
}
