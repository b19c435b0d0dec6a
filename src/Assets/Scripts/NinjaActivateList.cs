/*
 * A MonoBehaviour whose Start and Update bodies are both empty.
 */
using UnityEngine;

public class NinjaActivateList : MonoBehaviour {


	void Start () {
		
	}
	
	
	
	void Update () {
		

	}


	
}
