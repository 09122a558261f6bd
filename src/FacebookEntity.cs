/// <summary>
/// A Facebook friend of the player.
/// </summary>
public class FacebookEntity
{
    public string Id;
    public string FirstName;
    public string LastName;
}
