/// <summary>
/// A message from a friend: type 2 asks for an item, type 3 gives one. sid is the sender.
/// </summary>
public class MessageEntity
{
    public int id;
    public int item;
    public int type;
    public string sid;
}
