using UnityEngine;

public class DestroyObjects : MonoBehaviour
{
    public float lifetime;
    
    // Start is called before the first frame update
    void Start()
    {
        // Removes the object lifetime seconds after Start; zero destroys it at frame end.
        Destroy(gameObject, lifetime);
    }
    
}
