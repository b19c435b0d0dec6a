using UnityEngine;

public class EffectsInside : MonoBehaviour
{
	public string sortingLayerName = "Effects2";	// Name of Sorting Layer
	public int sortingOrder  = 10;


	// Use this for initialization
	void Awake ()
	{
		// Sorting is set in Awake so it applies before the first render. A Renderer on the same
		// object is required.
		GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		GetComponent<Renderer>().sortingOrder  	  	= sortingOrder;
	}

	void Start()
    {
        
    }

    /// <summary>
    /// Deactivates the object instead of destroying it, so it can be shown again.
    /// </summary>
    void EffectHidden()
    {
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update ()
	{
	}
}
