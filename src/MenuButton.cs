/*
 * Shrinks the button on Start so that it is no taller than its parent's height minus 20;
 * subclasses extend this by overriding AdjustFromParent.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	private void Start() 
	{
		AdjustFromParent();
	}

	public virtual void AdjustFromParent()
    {
		// Adjust button size
		var parentRect = transform.parent.GetComponent<RectTransform>().rect;
		var buttonSizeDelta = GetComponent<RectTransform>().sizeDelta;
		float maxButtonHeight = parentRect.height - 20;
		// Height is only ever reduced: with a parent of height 300, a button of height 320 becomes
		// 280, while a button of height 250 is left alone.
		if (buttonSizeDelta.y > maxButtonHeight)
		{
			buttonSizeDelta.y = maxButtonHeight;
		}
		GetComponent<RectTransform>().sizeDelta = buttonSizeDelta;
	}

}
