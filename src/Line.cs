namespace obneto.game
{
    // a pooled line object (Pools.pools.lines); nothing in the game spawns one yet
    public class Line
    {
    }
}
