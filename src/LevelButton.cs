/*
 * Holds one level-select button's label, unlock flag and three star objects.
 */
using UnityEngine.UI;
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	public Text levelText; 
	public int unLocked; 
	public GameObject star1,star2,star3;
}
