/*
 * Shows one booster group from ShopGoods and sells it, either through the server for a connected
 * player or against the local coin count. Initialize() has to run before Initialize(id), because
 * it collects the three icons that the second one fills.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the Shop's three groups of boosters, with its price and buy button.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public Text tf_price;
    public Button buttonBuy;
    public Image[] icons;
    GoodsGroupEntity group;

    public void Initialize()
    {
        icons = new Image[] { transform.FindChild("icon1").GetComponent<Image>(), transform.FindChild("icon2").GetComponent<Image>(), transform.FindChild("icon3").GetComponent<Image>() };
        buttonBuy.onClick.AddListener(Buy);
    }

    public void Initialize(int id)
    {
        group = ShopGoods.groups.Find(entity => entity.groupId == id);
        tf_price.text = group.cost.ToString();
        List<Booster> boosters = GetBoosters();
        // Icons beyond the group's booster count are hidden; a group of two leaves icon3 off.
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].gameObject.SetActive(i < boosters.Count);
            if (i < boosters.Count)
            {
                boosters[i].SetIcon(icons[i]);
            }
        }
    }

    List<Booster> GetBoosters()
    {
        // Keeps the order of boosterIds; First throws InvalidOperationException if an id has no
        // booster in Booster.list.
        return group.boosterIds.Select(id => Booster.list.First(booster => booster.id == id)).ToList();
    }

    void Buy()
    {
        SoundCollection.PlaySound("sound_click_button");
        // Coins are checked locally before either path, so a player who is short goes to the bank
        // without a request.
        if (Main.user.coins >= group.cost)
        {
            if (Main.user.lastLoginId != string.Empty)
            {
                // A connected player pays on the server; the boosters come with its answer.
                ServerAPI.BuyItems(delegate(JSONObject json)
                {
                    if (ServerData.BuyItemRespond(json))
                    {
                        AddBoosters();
                    }
                }, group.groupId);
                return;
            }
            Main.user.coins -= group.cost;
            AddBoosters();
        }
        else
        {
            Bank.Instance.InitInfo();
        }
    }

    void AddBoosters()
    {
        List<Booster> boosters = GetBoosters();
        foreach (Booster booster in boosters)
        {
            // Each booster of the group gains the group's count: with a count of 2, all three go
            // up by 2.
            booster.count += group.count;
            booster.UpdateCount();
        }
        BoosterBought.Instance.InitInfo(boosters, group);
    }
}
