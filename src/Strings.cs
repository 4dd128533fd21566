/// <summary>
/// Holds the static user-facing message texts as constants. JUMPY_FELL_FIRE is a property: on every
/// read it checks GameManager.GameMode and returns the Easter text in Easter mode or the normal
/// fire text otherwise, so it cannot be a const and can change between reads. Some texts contain
/// {SCORE} or {HEARTS} tokens in place of numbers. The purchase thank-you texts put a short phrase
/// and a longer sentence in one string, separated by a semicolon, so any code that shows them has
/// to handle that separator. The public constructor does nothing, since every member is static.
/// </summary>
public class Strings
{
	public static string JUMPY_FELL_FIRE {
        get {
            return (GameManager.GameMode == PigrushMode.Easter) ? Strings.JUMPY_FELL_FIRE_EASTER : Strings.JUMPY_FELL_FIRE_NORMAL;
        }
    }
    public const string VISIT_PIGRUSH_COM = "Close application and visit More Games link?";
    public const string TWEETED_ALREADY = "I've already tweeted your score!";
    public const string WANNA_QUIT = "Are you sure you want to quit?";
    public const string YOU_SCORED = "You scored:";
    public const string BEST_SCORE = "Best score:";
    public const string TOTAL_POINTS = "Total points:";
    public const string NO_INTERNET_CONNECTION = "oops! No internet connection. Please try again later.";
    public const string NO_NETWORK_CONNECTION = "oops! No network connection. :s";
    public const string SCORE = "Score";
    public const string YOUR_HEARTS = "Your Hearts:";
    public const string CONTINUE_NOT_ENOUGH_HEARTS = "You need more hearts to buy a continue. Do you want get more?";
    public const string JUMPY_WILL_CONTINUE = "Hooooorray!!";
    public const string JUMPY_FELL_RAVINE = "Jumpy Fell into a Ravine!";
    public const string JUMPY_FELL_FIRE_NORMAL = "Jumpy Fell into a Fire!";
    public const string JUMPY_FELL_FIRE_EASTER = "The fox got you!";
    public const string HEYZAP_CHECKIN = "I just checked in to Pig Rush! Come and check it out!";
    public const string HEYZAP_POST_SCORE = "I just scored {SCORE} in Pig Rush. Think you can beat it?";
    public const string PURCHASE_ERROR = "oops! There was a problem trying to purchase your item. Please try again later";
    public const string PURCHASE_HEARTS_THANKS = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance.";
    public const string PURCHASE_REMOVEADS_THANKS = "Ads Removed;Thank you for your purchase. All ads were removed.";
    public const string PURCHASE_BIGHEARTS_THANKS = "Hearts Added;Thank you for your purchase. {HEARTS} hearts were added to your balance and all ads were removed.";
    public Strings()
    {
    }
}
