using UnityEngine;

/// <summary>
/// Holds an enemy reference only; Start and Update do nothing.
/// </summary>
public class Test : MonoBehaviour
{
	public GameObject enemy;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
