/*
 * Tells whether a skill bullet is linked: None or Link.
 */
namespace obneto.game.ls
{
    public enum SkillBulletLinkType
    {
        None,
        Link
    }
}
