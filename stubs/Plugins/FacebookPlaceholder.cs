// Stand-in for the Facebook sign-in service: there is never a session here.
public static class FacebookPlaceholder
{
    public static bool isSessionValid()
    {
        return false;
    }
}
