// Stand-in for the Lockstep framework's LSInfluencer: keeps its agent listed in the scan node under it.
namespace Lockstep
{
    public class LSInfluencer
    {
        private ScanNode _node;
        private int _index;

        public LSAgent Agent { get; }

        public LSInfluencer(LSAgent agent)
        {
            Agent = agent;
            Locate();
        }

        internal void Locate()
        {
            var pos = Agent.Body.Position;
            var node = GridManager.GetScanNode(((pos.x - GridManager.OffsetX) / GridManager.ScanSize).ToInt(),
                ((pos.y - GridManager.OffsetY) / GridManager.ScanSize).ToInt());
            if (node == _node) return;
            Remove();
            _node = node;
            if (node != null)
                _index = node.LocatedAgents.Add(this);
        }

        internal void Remove()
        {
            _node?.LocatedAgents.RemoveAt(_index);
            _node = null;
        }
    }
}
