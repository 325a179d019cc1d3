// Stand-in for Unity's ParticleSystem: a component that marks an effect; no particles are drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
