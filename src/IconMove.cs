/*
 * Animates a level icon moving from one map chip to the next chip in Map's list. StartMove copies
 * the sprite, hides the source holder and tweens this object. The tween then calls EndMove, which
 * hides the mover and shows the destination holder. The single instance is reached through
 * Instance, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconMove : MonoBehaviour {

	#region Variables

	Image avatar;
	static IconMove _instance;
	Vector3 step;
	LevelChip start;
	LevelChip stop;
	int counter;
	float numberOfSteps;
	float duration = 1;
	float fps = 30;

	#endregion

	#region Properties

	public static IconMove Instance{
		get{
			return _instance;
		}
	}

	#endregion

	#region Unity methods

	void Awake(){
		_instance = this;
		avatar = transform.Find("iconHolderMask/icon").GetComponent<Image>();
		gameObject.SetActive(false);
	}

	#endregion

	#region Event handling

	#endregion

	#region Other / private methods

	public void StartMove(LevelChip start){
		gameObject.SetActive (true);
		// The destination is the entry after start, so start must not be the last chip in the
		// list.
		stop = Map.Instance.levelChipsList[Map.Instance.levelChipsList.IndexOf(start) + 1];
		avatar.sprite = start.icon.sprite;
		transform.position = start.icon.transform.position;
		numberOfSteps = fps * duration;
		step = (stop.icon.transform.position - start.icon.transform.position) / numberOfSteps;
		counter = 0;
		start.iconHolder.gameObject.SetActive(false);
		transform.SetParent(stop.transform);
		SimpleTween.TweenTo (GetComponent<RectTransform>(),stop.iconHolder.rectTransform.anchoredPosition,2,EndMove);
	}

	void EndMove(){
		gameObject.SetActive(false);
		stop.iconHolder.gameObject.SetActive(true);
	}

	#endregion
	
	#region Coroutines

	#endregion
}
