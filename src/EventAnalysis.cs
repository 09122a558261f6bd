/// <summary>
/// The analytics events and the controller that logs them.
/// </summary>
public static class EventAnalysis
{
    /// <summary>
    /// The one shared controller, created with the class, that all these events go through.
    /// </summary>
    public static FlurryController flurryController = new FlurryController();

    /// <summary>
    /// Each event's name is the constant's own text without its leading underscore.
    /// </summary>
    public const string _Ask_life = "Ask_life";
    public const string _Ask_unlock = "Ask_unlock";
    public const string _Ask_life_send = "Ask_life_send";
    public const string _Ask_unlock_send = "Ask_unlock_send";
    public const string _Buy_Booster_Click = "Buy_Booster_Click";
    public const string _Buy_Booster_Success = "Buy_Booster_Success";
    public const string _Bonus_Window = "Bonus_Window";
    public const string _Bonus_Boost_Collect = "Bonus_Boost_Collect";
    public const string _Content_Lock_Coins = "Content_Lock_Coins";
    public const string _Content_Lock_Complete = "Content_Lock_Complete";
}
