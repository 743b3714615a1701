/*
 * Deactivates its GameObject whenever enabled unless the Android flag is set.
 */
using UnityEngine;

public class PlatformTool : MonoBehaviour
{
	public bool Windows;
	public bool Android;
	public bool iOS;

	void OnEnable()
	{
		if(!Android) gameObject.SetActive(false);

	}
}
