/*
 * Shows a series of textures on a child renderer's material and steps through them with an
 * on-screen button. Escape returns to the menu. The last slide's button, or a skip button shown on
 * earlier slides, loads the level map.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SlidesController : MonoBehaviour {

	public Texture2D[] textures;

	private int currentTexture;
	
	private Material material;
	
	void Start() {
		
		material = this.GetComponentInChildren<Renderer>().material;
		
	}
	
	void SetTexture() {
		material.mainTexture = textures[currentTexture];
	}
	
	void Update() {
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			LoadingScreen.LoadLevel("menu");
		}
		
	}
	
	void OnGUI() {
		
		// Counts the slides after the current one. With 3 textures at index 0 this is 2 and the
		// button reads "2 >". At index 2 it is 0, so the button reads "levelmap" and the skip
		// button is hidden.
		int slidesLeft = textures.Length - currentTexture - 1;
		string label = string.Empty;
		
		if (slidesLeft > 0) {
			label = slidesLeft + " >";
		}
		else {
			label = "levelmap";
		}
		
		if (GUI.Button(new Rect(Screen.width - 50, Screen.height - 50, 40, 20), label)) {
			if (currentTexture < textures.Length - 1) {
				currentTexture++;
				SetTexture();
			}
			else {
				LoadingScreen.LoadLevel("levelmap");
			}
		}
		
		if (slidesLeft > 0) {
			if (GUI.Button(new Rect (Screen.width - 60, 10, 50, 20), "skip")) {
				LoadingScreen.LoadLevel("levelmap");
			}
		}
		
	}
	
}
