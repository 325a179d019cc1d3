/*
 * Buff kinds numbered explicitly from 1 to 21 to match configured values. There is no zero member,
 * so a default BuffType matches none of them.
 */
namespace obneto.game.ls
{
    /// <summary>
    /// 与配置 IBuff.buffType 对应
    /// </summary>
    public enum BuffType
    {
        huansu = 1,
        huifu = 2,
        chaofeng = 3,
        huifutisheng = 4,
        yinbi = 5,
        fengkoujiajiansu = 6,
        yinshen = 7,
        yuandidazhuan = 8,
        zaochengshanghai = 9,
        zaochengshanghaiPercent = 10,
        yidongxianzhi = 11,
        chixujiagong = 12,
        chixujiagongsuodingmubiao = 13,
        xuanyun = 14,
        goudaoshenbian = 15,
        jiasu = 16,
        wudi = 17,
        kuangbao = 18,
        tixingbianda = 19,
        gongjitisheng = 20,
        shengmingtisheng = 21
    }
}
