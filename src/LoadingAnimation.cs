/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
	
	private void Start()
	{
		
	}

	private void Update()
	{
		
	}
}
