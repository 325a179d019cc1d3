// Stand-in for the device's location service: this machine has no location.
public static class LocationSDK
{
    public static bool TryGetLocation(out float latitude, out float longitude)
    {
        latitude = 0f;
        longitude = 0f;
        return false;
    }
}
