/// <summary>
/// A shop group: count of each of its boosters for cost coins.
/// </summary>
public class GoodsGroupEntity
{
    public int groupId;
    public int count;
    public int cost;
    public int[] boosterIds;

    public GoodsGroupEntity(int groupId, int count, int cost, params int[] boosterIds)
    {
        this.groupId = groupId;
        this.count = count;
        this.cost = cost;
        this.boosterIds = boosterIds;
    }
}
