namespace obneto.game
{
    // HTTP 请求的结果 (UserManager.HandleActionresult 接收)
    public class HttpAction
    {
    }
}
