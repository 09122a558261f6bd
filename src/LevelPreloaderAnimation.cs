/*
 * Registers itself as the static instance on Awake, then hides its object until it is activated
 * elsewhere.
 */
using UnityEngine;

public class LevelPreloaderAnimation : MonoBehaviour
{

	private static LevelPreloaderAnimation _instance;
	
	void Awake()
	{
		_instance = this;
		gameObject.SetActive(false);
	}

	private void Update() {
		
	}

	public static LevelPreloaderAnimation Instance
	{
		get
		{
			return _instance;
		}
	}
}
