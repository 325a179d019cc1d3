namespace obneto.game.ls
{
    public static class BulletLinkType
    {
        public const SkillBulletLinkType Link = SkillBulletLinkType.Link;
    }
}
