/// <summary>
/// Holds three static package identifiers; the first and third are identical.
/// </summary>
public class BundleID
{
    public static string GooglePlay = "com.pelmevel.google.pig_rush";
    public static string Amazon = "com.pelmevel.amazon.pigrush";
    public static string DebugBundleID = "com.pelmevel.google.pig_rush";
}
