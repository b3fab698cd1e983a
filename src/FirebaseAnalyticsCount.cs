/// <summary>
/// Counters sent with the analytics events.
/// </summary>
public class FirebaseAnalyticsCount
{
    static FirebaseAnalyticsCount instance;

    public int Analytics_Start_Count;

    public static FirebaseAnalyticsCount GetInstance()
    {
        if (instance == null)
        {
            instance = new FirebaseAnalyticsCount();
        }
        return instance;
    }
}
