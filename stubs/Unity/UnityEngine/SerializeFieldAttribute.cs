// Stand-in for Unity's [SerializeField] attribute (a marker; the engine stand-in reads SerializeField when cloning).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute { }
}
