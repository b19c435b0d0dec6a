using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same as EffectsInstantiate, but the removal timer uses WaitForSecondsRealtime. It still fires
/// while Time.timeScale is 0, matching the boss tweens that use SetUpdate(true).
/// </summary>
public class EffectsInstantiateRealTime : MonoBehaviour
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
		if(!unDestroyCheck)
		{
			StartCoroutine(DestroyAction());
		}
    }

	/// <summary>
	/// Coroutines stop when the object is disabled, so an effect disabled before destroyTime is not
	/// removed.
	/// </summary>
	IEnumerator DestroyAction()
	{
		yield return new WaitForSecondsRealtime(destroyTime);

		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
