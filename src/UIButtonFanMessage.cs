using UnityEngine;

// A button of the fan panel: chooses its element (a fan blowing in its direction, a lift fan or a
// rotating fan) for the placer. Hidden when the level doesn't offer the element.
public class UIButtonFanMessage : MonoBehaviour {
	
	public PlacerBehaviour.Element element;
	public int direction;
	public GameObject hilight;
	
	private PlacerBehaviour placer;
	
	void Start () {
		placer = (PlacerBehaviour)FindObjectOfType(typeof(PlacerBehaviour));
		Deactivate();
		
		if (IsAvailable()) {
			int position = (element == PlacerBehaviour.Element.Fan) ? direction : (element == PlacerBehaviour.Element.PushFan) ? 4 : 5;
			transform.parent.GetComponent<FanPanel>().AddButton(gameObject, position);
		}
		else {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	private bool IsAvailable () {
		switch (element) {
			case PlacerBehaviour.Element.Fan:
				return PlacerBehaviour.useFan[direction];
			case PlacerBehaviour.Element.PushFan:
				return PlacerBehaviour.usePushFan;
			default:
				return PlacerBehaviour.useRotatingFan;
		}
	}
	
	public void OnClick () {
		if (Tutorial.IsElementSelectionDisabled() || CameraController.gameIsPaused)
			return;
		
		if (Tutorial.HasElementSelectionRestriction()
				&& (element != Tutorial.GetElementToHilight()
					|| (element == PlacerBehaviour.Element.Fan && direction != Tutorial.GetElementDirectionToHilight()))) {
			Debug.Log("The tutorial asks for another element");
			return;
		}
		
		placer.SelectElement(element, direction, this);
	}
	
	public void Activate () {
		hilight.SetActiveRecursively(true);
	}
	
	public void Deactivate () {
		hilight.SetActiveRecursively(false);
	}
}
