/*
 * Spawn categories for agent creation: Agent, Hun, Bullet, AgentAir.
 */
namespace obneto.game.ls
{
    public enum SpawnType
    {
        Agent,
        Hun,
        Bullet,
        AgentAir
    }
}
