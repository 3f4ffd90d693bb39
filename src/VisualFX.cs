using UnityEngine;

/// <summary>
/// Holds no state or behaviour; the empty Awake, OnEnable and OnDisable hooks run without effect.
/// </summary>
public class VisualFX : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
}
