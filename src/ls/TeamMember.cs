/*
 * Marks a team member as the Leader or a Member.
 */
namespace obneto.game.ls
{
    public enum TeamMember
    {
        Leader,
        Member
    }
}
