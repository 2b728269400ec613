using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating text: drifts along direction at speed, fades out over fadeTime, then removes itself.
/// </summary>
public class CombatText : MonoBehaviour
{
    float speed;
    Vector3 direction;
    float fadeTime;

    public void Initialize(float speed, Vector3 direction, float fadeTime, bool crit)
    {
        this.speed = speed;
        this.direction = direction;
        this.fadeTime = fadeTime;
        // A critical hit is drawn twice as large.
        if (crit)
            transform.localScale = transform.localScale * 2;
        StartCoroutine(FadeOut());
    }

    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }

    IEnumerator FadeOut()
    {
        Text text = GetComponent<Text>();
        for (float progress = 0; progress < 1; progress += Time.deltaTime / fadeTime)
        {
            Color color = text.color;
            color.a = 1 - progress;
            text.color = color;
            yield return null;
        }
        Destroy(gameObject);
    }
}
