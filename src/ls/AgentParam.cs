/*
 * Holds the spawn settings for AgentCreator: asset, controller, position, rotation (defaulting to
 * Vector2d.right) and pool type.
 */
using Lockstep;
namespace obneto.game.ls
{

public class AgentParam {
    public AssetName bundleName;
    public AgentCtrl agentCtrl;
    public Vector2d pos;
    public Vector2d rot = Vector2d.right;
    public SpawnType spawnType;
}
}
