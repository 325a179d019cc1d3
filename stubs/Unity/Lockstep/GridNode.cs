// Stand-in for the Lockstep framework's GridNode: one 1x1 cell of the map; unwalkable while an obstacle covers it.
namespace Lockstep
{
    public class GridNode
    {
        internal readonly int gridX;
        internal readonly int gridY;
        public readonly Vector2d WorldPos;
        internal int _obstacles;

        internal GridNode(int gridX, int gridY, Vector2d worldPos)
        {
            this.gridX = gridX;
            this.gridY = gridY;
            WorldPos = worldPos;
        }

        public bool Unwalkable => _obstacles > 0;
    }
}
