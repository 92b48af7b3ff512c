/*
 * Loads a scene by name after turning off the child pause menu, or opens a URL.
 */
using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour {
	
	PauseMenu m_PauseMenu;

	void Awake()
	{	
		m_PauseMenu = GetComponentInChildren<PauseMenu>();
	}

	public void SceneLoad(string sceneName)
	{
		m_PauseMenu.MenuOff();
		Application.LoadLevel (sceneName);
	}

	public void LoadURL (string url)
	{
		Application.OpenURL (url);
	}
}
