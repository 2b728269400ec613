/*
 * Exposes one LevelChanger's animator through Instance; later copies destroy their own object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour 
{ 
	public static LevelChanger Instance{ get; set; }

	public Animator animator; 
	public void Awake()
	{ 
		if (Instance == null) { 
			Instance = this; 
		}else{ 
			Destroy(gameObject); 
			return; 
		}
	}

}
