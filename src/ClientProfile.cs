namespace obneto.game
{
    // 本机的客户端资料 (UserManager 只存取)
    public class ClientProfile
    {
    }
}
