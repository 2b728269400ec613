/*
 * Creates one child UI image for each sprite in icons while the component wakes, so all previews
 * exist before the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    GameObject icon;

    void Awake()
    {
        for (int i=0; i<icons.Length; i++)
        {
            icon = new GameObject("icon" + i);
            // Each pass overwrites icon, so the field ends up holding only the last child created.
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            icon.GetComponent<Image>().sprite = icons[i];

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
