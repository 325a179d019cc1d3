// Stand-in for the Lockstep framework's GridSettings: map size in whole units and the world position of its corner.
namespace Lockstep
{
    public class GridSettings
    {
        public readonly int width;
        public readonly int height;
        public readonly long xOffset;
        public readonly long yOffset;

        public GridSettings(int width, int height, long xOffset, long yOffset)
        {
            this.width = width;
            this.height = height;
            this.xOffset = xOffset;
            this.yOffset = yOffset;
        }
    }
}
