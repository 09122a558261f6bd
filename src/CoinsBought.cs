/*
 * A popup that shows one coin-pack image, selected by index, with OK and close buttons that both
 * hide it. It starts hidden in Awake and follows localization changes until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsBought : MonoBehaviour
{
	public Text tf_title;
	public Text tf_buttonOk;

	public Image[] coins;
	public Button buttonOk;
	public Button buttonCLose;

	void Awake()
	{
		buttonOk.onClick.AddListener(Hide);
		buttonCLose.onClick.AddListener(Hide);
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		
		// Hiding in Awake makes the popup start inactive until Show is called.
		Hide();
	}
	void OnDestroy()
	{
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
	}

	void UpdateLocalization()
	{
		tf_title.text = Localization.t("coins_bought_title");
		tf_buttonOk.text = Localization.t("coins_bought_button");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// id indexes coins directly. All coin images are turned off first, so exactly one is visible.
	/// </summary>
	public void Show(int id)
	{
		foreach (Image coin in coins) {
			coin.gameObject.SetActive(false);
		}
		coins[id].gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	void Update()
	{
	}
}
