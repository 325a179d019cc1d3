/*
 * Reports a location string through a callback. The current player gets live device coordinates
 * when available, and anyone else, or a failed reading, falls back to the profile's stored
 * position.
 */
namespace obneto.game
{
    using System;

    // 定位: 有坐标时回报 "纬度,经度"; 玩家资料里的位置原样回报
    public class GPSManager
    {
        public void GetGPS(UserProfile user, Action<string> callback)
        {
            float latitude, longitude;
            if (user == UserManager.GetUserProfile() && LocationSDK.TryGetLocation(out latitude, out longitude))
            {
                // Each value gets two decimals, so 12.5 and -3.25 give "12.50,-3.25".
                callback(latitude.ToString("0.00") + "," + longitude.ToString("0.00"));
                return;
            }
            GetGPS(user.position, callback);
        }

        public void GetGPS(string position, Action<string> callback)
        {
            // A null or empty position, or a missing callback, means the callback is not called.
            if (!string.IsNullOrEmpty(position) && callback != null)
            {
                callback(position);
            }
        }
    }
}
