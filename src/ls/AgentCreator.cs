/*
 * Spawns agents from the pools and retires them. Create takes a pooled model by spawn type, runs
 * one-time Setup when needed, applies the parameter, attaches the agent to a controller and
 * initializes its position. Destroy reverses this: it removes the agent from its controller,
 * deactivates it, runs the destroy hook, detaches the controller and despawns to the matching
 * pool.
 */
using UnityEngine;
using Lockstep;
namespace obneto.game.ls
{
public static class AgentCreator {
    public static Agent Create(AgentParam param) {
        Transform model = null;

        switch (param.spawnType) {
        case SpawnType.Agent:
            model = Pools.SpawnAgent(param.bundleName);
            break;
        case SpawnType.Hun:
            model = Pools.SpawnHun(param.bundleName);
            break;
        case SpawnType.Bullet:
            model = Pools.SpawnBullet(param.bundleName);
            break;
        case SpawnType.AgentAir:
            model = Pools.SpawnAgentAir(param.bundleName);
            break;            
        default:
            break;
        }

        Agent agent = model.GetComponent<Agent>();
        // Pooled models keep their setup, so Setup and the rotation offset only run the first time
        // a model is used.
        if (!agent.Setuped) {
            agent.Setup();
            switch (param.spawnType) {
            case SpawnType.Agent:
            case SpawnType.AgentAir:
                // Ground and air agents get an X rotation offset of 90 on their body. Other spawn
                // types keep their existing offset.
                agent.Body._rotationOffset = new Vector3(90, 0); ;
                break;

            default:
                break;
            }
        }

        agent.SetParam(param);

        // A missing controller falls back to the default controller, which is written back into
        // param.
        if (LSUtility.IsNull(param.agentCtrl)) {
            param.agentCtrl = (AgentCtrl) AgentController.DefaultController;
        }

        param.agentCtrl.AddAgent(agent);

        // AgentSetup and Initialize run before Add, so OnAdd sees an agent that is already placed
        // at its position and rotation.
        agent.AgentSetup();
        agent.Initialize(param.pos, param.rot);
        param.agentCtrl.Add(agent);
        return agent;
    }

    public static void Destroy(Agent agent) {
        // Null agents and agents that are already inactive are ignored, so a repeated Destroy does
        // nothing.
        if (!agent || !agent.IsActive) {
            return;
        }

        agent.agentCtrl.Remove(agent);
        agent.Deactivate();
        agent.AgentDestroy();
        AgentController.ChangeController(agent, null);
        // The pool is chosen by the param's spawn type. An agent without a param is not despawned.
        if (agent.param != null) {
            switch (agent.param.spawnType) {
            case SpawnType.Agent:
                Pools.DespawnAgent(agent.transform);
                break;
            case SpawnType.Hun:
                Pools.DespawnHun(agent.transform);
                break;
            case SpawnType.Bullet:
                Pools.DespawnBullet(agent.transform);
                break;
            case SpawnType.AgentAir:
                Pools.DespawnAgentAir(agent.transform);
                break;
            default:
                break;
            }
        }

        agent.ResetParam();
    }
}
}
