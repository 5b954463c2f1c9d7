/*
 * Draws three buttons that each load a scene by name; the first also keeps the listed objects
 * alive across the scene change.
 */
using UnityEngine;

public class LoadTest : MonoBehaviour
{
	public GameObject[] dontDestroyObjects;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	void OOnGUI()
	{
		if(GUI.Button(new Rect(200, 0, 100, 100), "Game dont"))
		{

			for (int i = 0; i < dontDestroyObjects.Length; i++) 
			{
				// Without this call, these objects would be destroyed when the new scene loads.
				DontDestroyOnLoad(dontDestroyObjects[i]);	
			}

			Application.LoadLevel("game");	
		}

		
		if(GUI.Button(new Rect(400, 0, 100, 100), "Game"))
		{
			Application.LoadLevel("game");	
		}
		
		if(GUI.Button(new Rect(600, 0, 100, 100), "Test"))
		{
			Application.LoadLevel("tmp");	
		}
	}
}
