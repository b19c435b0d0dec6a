using UnityEngine;

public class EffectsInstantiate : MonoBehaviour
{
	public string sortingLayerName = "Effects";	// Name of Sorting Layer
	public int sortingOrder;
	public bool unDestroyCheck;

	public float destroyTime = 0.6f;

	// Use this for initialization
	void Awake ()
	{
		GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		GetComponent<Renderer>().sortingOrder  	  = sortingOrder;
	}

	void Start()
    {
		// Unless unDestroyCheck is set, the effect is removed destroyTime seconds after Start.
		// EffectsInstantiateRealTime does the same in unscaled time.
		if(!unDestroyCheck)
		{
			Destroy(gameObject, destroyTime);
		}
    }

	// Update is called once per frame
	void Update ()
	{
	}
}
