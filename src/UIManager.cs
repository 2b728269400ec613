using UnityEngine;

/// <summary>
/// Forwards UI button clicks to the GameManager, which must be assigned.
/// </summary>
public class UIManager : MonoBehaviour
{
	public GameManager manager;

	// Start is called before the first frame update
	void Start()
	{
		manager = manager.GetComponent<GameManager>();
	}


	public void Replay()
	{
		manager.Replay();
	}

	public void NextLevel()
	{
		manager.NextLevel();
	}

	public void Menu()
	{
		manager.Menu();
	}
}
