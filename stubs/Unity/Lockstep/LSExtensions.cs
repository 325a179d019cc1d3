// Stand-in for the Lockstep framework's null checks: a destroyed Unity object counts as null.
namespace Lockstep
{
    public static class LSExtensions
    {
        public static bool IsNull(this object obj) => ReferenceEquals(obj, null) || obj.Equals(null);

        public static bool IsNotNull(this object obj) => !obj.IsNull();
    }
}
