// Stand-in for the Lockstep framework's GridManager: the map as 1x1 walkable nodes plus 4x4 scan nodes.
namespace Lockstep
{
    public static class GridManager
    {
        internal const long ScanSize = 4;
        private static GridSettings _settings;
        private static ScanNode[] _scanNodes = new ScanNode[0];
        private static int _scanWidth, _scanHeight;

        public static GridNode[] Grid { get; private set; } = new GridNode[0];
        public static int GridSize => Grid.Length;
        internal static int Width { get; private set; }
        internal static int Height { get; private set; }
        public static long OffsetX { get; private set; }
        public static long OffsetY { get; private set; }

        public static GridSettings Settings
        {
            get => _settings;
            set
            {
                _settings = value;
                Width = value.width;
                Height = value.height;
                OffsetX = value.xOffset;
                OffsetY = value.yOffset;
                Grid = new GridNode[Width * Height];
                for (int y = 0; y < Height; y++)
                    for (int x = 0; x < Width; x++)
                        Grid[y * Width + x] = new GridNode(x, y, new Vector2d(OffsetX + FixedMath.Create(x) + FixedMath.Half, OffsetY + FixedMath.Create(y) + FixedMath.Half));
                _scanWidth = (int)((Width + ScanSize - 1) / ScanSize);
                _scanHeight = (int)((Height + ScanSize - 1) / ScanSize);
                _scanNodes = new ScanNode[_scanWidth * _scanHeight];
                for (int i = 0; i < _scanNodes.Length; i++)
                    _scanNodes[i] = new ScanNode();
            }
        }

        internal static GridNode GetNode(int x, int y) => x < 0 || y < 0 || x >= Width || y >= Height ? null : Grid[y * Width + x];

        // The node under a world position (fixed), null outside the map.
        public static GridNode GetNode(long x, long y) => GetNode((x - OffsetX).ToInt(), (y - OffsetY).ToInt());

        public static ScanNode GetScanNode(int x, int y) => x < 0 || y < 0 || x >= _scanWidth || y >= _scanHeight ? null : _scanNodes[y * _scanWidth + x];

        // Whether a ground unit may stand at a position.
        internal static bool IsWalkable(Vector2d pos)
        {
            var node = GetNode(pos.x, pos.y);
            return node != null && !node.Unwalkable;
        }

        // Keeps a position inside the map.
        internal static Vector2d Clamp(Vector2d pos)
        {
            if (_settings == null) return pos;
            long maxX = OffsetX + FixedMath.Create(Width) - 1, maxY = OffsetY + FixedMath.Create(Height) - 1;
            pos.x = pos.x < OffsetX ? OffsetX : pos.x > maxX ? maxX : pos.x;
            pos.y = pos.y < OffsetY ? OffsetY : pos.y > maxY ? maxY : pos.y;
            return pos;
        }
    }
}
