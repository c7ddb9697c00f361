/// <summary>
/// Tells its subscribers whether a rewarded video was watched to the end.
/// </summary>
public class GoogleMobileAdsDemoScript {
    public static event System.Action<bool> VideoDone;

    public static void RaiseVideoDone(bool status)
    {
        if (VideoDone != null)
            VideoDone(status);
    }
}
