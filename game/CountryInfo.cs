using UnityEngine;

/// <summary>
/// Both event methods are empty, so this component does nothing when attached.
/// </summary>
public class CountryInfo : MonoBehaviour {

	// Use this for initialation
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
