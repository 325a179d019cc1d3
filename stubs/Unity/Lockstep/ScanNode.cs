// Stand-in for the Lockstep framework's ScanNode: a 4x4 cell listing the influencers (agents) inside it.
namespace Lockstep
{
    public class ScanNode
    {
        public readonly FastBucket<LSInfluencer> LocatedAgents = new FastBucket<LSInfluencer>();

        public int AgentCount => LocatedAgents._Count;
    }
}
