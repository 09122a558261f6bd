/// <summary>
/// A shop pack of one item: count of the booster (or life, or episode key) for cost coins.
/// </summary>
public class GoodsEntity
{
    public int id;
    public int boosterId;
    public int count;
    public int cost;

    public GoodsEntity(int id, int boosterId, int count, int cost)
    {
        this.id = id;
        this.boosterId = boosterId;
        this.count = count;
        this.cost = cost;
    }
}
