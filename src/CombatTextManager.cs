/*
 * Spawns floating combat text under a UI canvas. Instance looks up a CombatTextManager in the
 * scene on first access and caches it. CreateText instantiates textPrefab at the given position
 * and parents it to canvasTransform. It then hands speed, direction, fadeTime and crit to the
 * prefab's CombatText and sets the label's string and color.
 */
using UnityEngine;

public class CombatTextManager : MonoBehaviour
{
    private static CombatTextManager instance;
    public GameObject textPrefab;
    public float speed;
    public Vector3 direction;
    public float fadeTime;
    public Transform camTransform;
    public RectTransform canvasTransform;

    public static CombatTextManager Instance
    {
        get
        {
            if(instance == null)
            {
                // FindObjectOfType returns null when no active CombatTextManager exists, so
                // Instance can be null.
                instance = FindObjectOfType<CombatTextManager>();
            }
            return instance;
        }

    }
    public void CreateText(Vector3 position, string text, Color color, bool crit)
    {
        GameObject sct = Instantiate(textPrefab, position, Quaternion.identity);
        // SetParent keeps the world transform by default, which changes the local scale under a
        // scaled canvas. The next line resets the local scale to one.
        sct.transform.SetParent(canvasTransform);
        sct.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        sct.GetComponent<CombatText>().Initialize(speed, direction, fadeTime, crit);
        sct.GetComponent<UnityEngine.UI.Text>().text = text;
        sct.GetComponent<UnityEngine.UI.Text>().color = color;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
