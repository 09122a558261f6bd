using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's side of Facebook: login, the friends, app requests and profile pictures.
/// </summary>
public class FacebookInterface
{
    static FacebookInterface _instance;

    public static FacebookInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FacebookInterface();
            }
            return _instance;
        }
    }

    public List<FacebookEntity> friends = new List<FacebookEntity>();
    Dictionary<string, Sprite> pictures = new Dictionary<string, Sprite>();

    public void Login()
    {
        FB.Login("public_profile,user_friends", FacebookController.OnLogin);
    }

    public void LoadFriends()
    {
        FB.API("/me/friends", delegate(FBResult result)
        {
            friends = new List<FacebookEntity>();
            foreach (JSONObject friend in new JSONObject(result.Text)["data"].list)
            {
                friends.Add(new FacebookEntity { Id = friend["id"].str, FirstName = friend["first_name"].str, LastName = friend["last_name"].str });
            }
        });
    }

    public void SendNotifications(string ids)
    {
        FB.AppRequest(Localization.t("facebook_request_message"), ids.Split(','), "", null);
    }

    /// <summary>
    /// Shows the profile picture of the id in the image.
    /// </summary>
    public void LoadImage(string id, Image image)
    {
        if (!pictures.ContainsKey(id))
        {
            // The pictures are placeholders named after the id.
            pictures[id] = new Sprite { name = id };
        }
        image.sprite = pictures[id];
    }
}
