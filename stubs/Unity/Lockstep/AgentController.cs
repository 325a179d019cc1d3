// Stand-in for the Lockstep framework's AgentController: owns agents (LocalID = slot), and keeps every active agent
// in one list that the tick walks in a stable order.
namespace Lockstep
{
    public class AgentController
    {
        // Set by the game before agents are created (the game's controller type).
        public static AgentController DefaultController { get; set; }

        internal static readonly FastBucket<LSAgent> activeAgents = new FastBucket<LSAgent>();

        private readonly FastBucket<LSAgent> _agents = new FastBucket<LSAgent>();

        public void AddAgent(LSAgent agent)
        {
            if (agent.Controller == this) return;
            agent.Controller?.RemoveAgent(agent);
            agent.Controller = this;
            agent.LocalID = _agents.Add(agent);
        }

        private void RemoveAgent(LSAgent agent)
        {
            _agents.SafeRemoveAt(agent.LocalID, agent);
            agent.Controller = null;
            agent.LocalID = -1;
        }

        public static void ChangeController(LSAgent agent, AgentController controller)
        {
            if (controller != null)
                controller.AddAgent(agent);
            else
                agent.Controller?.RemoveAgent(agent);
        }

        internal static void Activate(LSAgent agent)
        {
            if (agent._globalIndex < 0)
                agent._globalIndex = activeAgents.Add(agent);
        }

        internal static void Deactivate(LSAgent agent)
        {
            if (agent._globalIndex >= 0)
                activeAgents.RemoveAt(agent._globalIndex);
            agent._globalIndex = -1;
        }
    }
}
