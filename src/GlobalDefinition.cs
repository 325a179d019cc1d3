/*
 * Both fields start as empty instances, not null, and are public statics that can be replaced.
 */
namespace obneto.game
{
    using msgmodel;

    // 服务器推来的全局参数 (DSCGClientParameter, DSCStoreBoxes)
    public class GlobalDefinition
    {
        public static GClientParameter ClientParmeter = new GClientParameter();
        public static DSCStoreBoxes StoreBoxes = new DSCStoreBoxes();
    }
}
