using UnityEngine;

public class bike : MonoBehaviour {
public Material[] bikeMats;
	// Use this for initialization
	void Start () {
		// The BIKE pref (default 0) must be a valid index into bikeMats.
		renderer.material = bikeMats [PlayerPrefs.GetInt("BIKE",0)];
	}
}
