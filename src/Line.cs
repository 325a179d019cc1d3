namespace obneto.game
{
    // 池里的线对象 (Pools.pools.lines); 游戏里还没有地方生成
    public class Line
    {
    }
}
