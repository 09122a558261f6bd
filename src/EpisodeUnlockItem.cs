using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lock at an episode's end on the map: grey places for the three friends who can open it,
/// their pictures once they helped, or coins when the episode was bought.
/// </summary>
public class EpisodeUnlockItem : MonoBehaviour
{
    public int id;
    public List<string> sids = new List<string>();
    public Image[] avatars;
    public Image[] avatarImages;
    public Image mapIconGrey1;
    public Image mapIconGrey2;
    public Image mapIconGrey3;
    public Image mapIconPlus1;
    public Image mapIconPlus2;
    public Image mapIconPlus3;
    public Image coin1;
    public Image coin2;
    public Image coin3;

    public void Initialize()
    {
        avatars = new Image[UnlockMoreLevelsAskFriends.AVATARS_COUNT];
        avatarImages = new Image[UnlockMoreLevelsAskFriends.AVATARS_COUNT];
        for (int i = 0; i < avatars.Length; i++)
        {
            avatars[i] = transform.FindChild("avatar" + (i + 1)).GetComponent<Image>();
            avatarImages[i] = transform.FindChild("avatar" + (i + 1) + "/icon").GetComponent<Image>();
            avatars[i].gameObject.SetActive(false);
        }
        coin1.gameObject.SetActive(false);
        coin2.gameObject.SetActive(false);
        coin3.gameObject.SetActive(false);
    }

    /// <summary>
    /// The coins paid for the episode drop onto the friends' places.
    /// </summary>
    public void BlowCoins()
    {
        foreach (Image coin in new Image[] { coin1, coin2, coin3 })
        {
            Vector2 place = coin.rectTransform.anchoredPosition;
            coin.gameObject.SetActive(true);
            coin.rectTransform.anchoredPosition = place + new Vector2(0, 100);
            SimpleTween.TweenTo(coin.rectTransform, place, 1, delegate { });
        }
    }
}
