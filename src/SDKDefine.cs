/*
 * Holds the login channel type for this package, by default Standalone.
 */
namespace obneto.game
{
    using msgmodel;

    public static class SDKDefine
    {
        // 本包的登录渠道
        public static VerfiyType SDK_Type = VerfiyType.Standalone;
    }
}
