/*
 * Extends the lockstep agent with hook methods. Each overridden lifecycle call runs the base work
 * first and then a protected virtual hook, so subclasses can add behaviour through the hooks. It
 * also carries the spawn parameters set by AgentCreator and routes Destroy back through
 * AgentCreator.
 */
using Lockstep;
namespace obneto.game.ls
{
public class Agent:LSAgent {
    public int fastId { get; set; }
    AgentParam _param;

    public void AgentSetup() {
        OnAgentSetup();
    }

    protected virtual void OnAgentSetup() {
    }

    public void AgentDestroy() {
        OnAgentDestroy();
    }

    protected virtual void OnAgentDestroy() {
    }

    public void SetRadius(long radius) {
        Body.SetRadius(radius);
    }

    /// <summary>
    /// This overload turns a whole number into a fixed value with FixedMath.Create. The long
    /// overload passes its value to Body unchanged.
    /// </summary>
    public void SetRadius(int radius) {
        Body.SetRadius(FixedMath.Create(radius));
    }

    public AgentCtrl agentCtrl {
        get {
            // A controller that is not an AgentCtrl throws an invalid cast exception here, while a
            // null controller yields null.
            return (AgentCtrl)Controller;
        }
    }

    public AgentParam param {
        get { return _param; }
    }

    public void SetParam(AgentParam param) {
        // The parameter is stored before OnSetParam runs, so the hook can read param.
        _param = param;
        OnSetParam();
    }

    public void ResetParam() {
        // AgentCreator.Destroy calls this after despawning the object.
        _param = null;
    }

    protected virtual void OnSetParam() {
    }

    public override void Setup() {
        base.Setup();
        OnSetup();
    }

    protected virtual void OnSetup() {
    }

    public override void Execute(Command com) {
        base.Execute(com);
        OnExecute(com);
    }

    protected virtual void OnExecute(Command com) {
    }

    public override void Initialize(Vector2d pos, Vector2d rot) {
        base.Initialize(pos, rot);
        OnInitialize();
    }

    protected virtual void OnInitialize() {
    }

    public override void Deactivate() {
        base.Deactivate();
        OnDeactivate();
    }

    protected virtual void OnDeactivate() {
    }

    public override void Simulate() {
        base.Simulate();
        OnSimulate();
    }

    protected virtual void OnSimulate() {
    }

    public override void Visualize() {
        base.Visualize();
        OnVisualize();
    }

    protected virtual void OnVisualize() {
    }

    /// <summary>
    /// Goes through AgentCreator, which removes the agent from its controller, deactivates it and
    /// returns it to its pool.
    /// </summary>
    public void Destroy() {
        AgentCreator.Destroy(this);
    }
}
}
