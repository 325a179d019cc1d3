/*
 * An extension on GTCPMessage that turns a server ResponseCode into a success flag and a localized
 * message. Each recognized code selects a text key and looks it up through
 * LanguageUtil.GetText(string), and only the success code returns true. The login steps test the
 * returned flag and show msg when it is false.
 */
namespace obneto.game.tcp.pro
{
    using obneto.game.model;
    using msgmodel;

    public static class ResponseCodeUtil
    {
        public static bool ResponseCodeMes(this GTCPMessage tcpMsg, ResponseCode code, out string msg)
        {
            // isSuccess starts false and is set only by the success case, so every other code,
            // whether listed or not, reports failure.
            bool isSuccess = false;
            // The default message is chosen before the switch, so codes without a case keep the
            // generic text. For instance, a code not listed below yields the failure text and
            // returns false.
            if (code == ResponseCode.success)
            {
                // GetText(string) returns null with size 0 for an unknown key, so msg is null
                // whenever the chosen key has no text item.
                msg = LanguageUtil.GetText("操作成功");
            }
            else
            {
                msg = LanguageUtil.GetText("操作失败");
            }
            switch (code)
            {
                case ResponseCode.success:
                    isSuccess = true;
                    msg = LanguageUtil.GetText("操作成功");
                    break;

                // From here on, each case only swaps msg for a more specific text and leaves
                // isSuccess false. Adding a case therefore never changes the returned flag.
                case ResponseCode.version_err:
                    msg = LanguageUtil.GetText("版本号错误");
                    break;

                case ResponseCode.account_err:
                    msg = LanguageUtil.GetText("账号错误");
                    break;

                case ResponseCode.password_err:
                    msg = LanguageUtil.GetText("密码错误");
                    break;

                // verfiying and has_online both still return false, so a caller treats an
                // in-progress verification or an existing session like any rejected request.
                case ResponseCode.verfiying:
                    msg = LanguageUtil.GetText("正在验证登录");
                    break;

                case ResponseCode.server_full:
                    msg = LanguageUtil.GetText("服务器爆满");
                    break;

                case ResponseCode.server_busy:
                    msg = LanguageUtil.GetText("服务器繁忙");
                    break;

                case ResponseCode.has_online:
                    msg = LanguageUtil.GetText("已经在线");
                    break;

                case ResponseCode.verfiy_abnormal:
                    msg = LanguageUtil.GetText("验证异常");
                    break;

                case ResponseCode.fight_type_err:
                    msg = LanguageUtil.GetText("请求战斗类型错误");
                    break;

                case ResponseCode.has_matching:
                    msg = LanguageUtil.GetText("已经在匹配战斗");
                    break;

                case ResponseCode.no_phiz:
                    msg = LanguageUtil.GetText("没有这个表情包");
                    break;

                case ResponseCode.no_skin:
                    msg = LanguageUtil.GetText("没有这个皮肤");
                    break;

                case ResponseCode.buy_num_err:
                    msg = LanguageUtil.GetText("购买数量错误");
                    break;

                case ResponseCode.buy_type_err:
                    msg = LanguageUtil.GetText("购买类型错误");
                    break;

                case ResponseCode.buy_money_type_err:
                    msg = LanguageUtil.GetText("购买货币类型错误");
                    break;

                // Gold, diamond and cup shortages each have their own key. money_not_enough
                // further down maps to the same key as not_enough_gold.
                case ResponseCode.not_enough_gold:
                    msg = LanguageUtil.GetText("没有足够的金币");
                    break;

                case ResponseCode.not_enough_diamond:
                    msg = LanguageUtil.GetText("没有足够的钻石");
                    break;

                case ResponseCode.not_enough_cup:
                    msg = LanguageUtil.GetText("没有足够的奖杯");
                    break;

                case ResponseCode.no_skin_chip:
                    msg = LanguageUtil.GetText("没有这个皮肤碎片");
                    break;

                case ResponseCode.not_enough_skin_chip:
                    msg = LanguageUtil.GetText("没有足够的皮肤碎片");
                    break;

                case ResponseCode.no_phiz_chip:
                    msg = LanguageUtil.GetText("没有这个表情碎片");
                    break;

                case ResponseCode.not_enough_phiz_chip:
                    msg = LanguageUtil.GetText("没有足够的表情碎片");
                    break;

                case ResponseCode.repeated_name:
                    msg = LanguageUtil.GetText("名字重复");
                    break;

                case ResponseCode.description_too_long:
                    msg = LanguageUtil.GetText("签名太长了");
                    break;

                case ResponseCode.today_has_like:
                    msg = LanguageUtil.GetText("本日已经点赞");
                    break;

                case ResponseCode.not_online:
                    msg = LanguageUtil.GetText("不在线");
                    break;

                case ResponseCode.not_invite_self:
                    msg = LanguageUtil.GetText("不能邀请自己");
                    break;

                case ResponseCode.team_is_full:
                    msg = LanguageUtil.GetText("队伍已满");
                    break;

                case ResponseCode.target_is_fighting:
                    msg = LanguageUtil.GetText("好友正在战斗");
                    break;

                case ResponseCode.target_is_matching:
                    msg = LanguageUtil.GetText("好友正在匹配");
                    break;

                case ResponseCode.target_in_team:
                    msg = LanguageUtil.GetText("好友已有队伍");
                    break;

                case ResponseCode.team_not_exist:
                    msg = LanguageUtil.GetText("队伍不存在");
                    break;

                case ResponseCode.target_refuse:
                    msg = LanguageUtil.GetText("好友拒绝加入队伍");
                    break;

                case ResponseCode.not_team_leader:
                    msg = LanguageUtil.GetText("不是队长");
                    break;

                case ResponseCode.chat_cannot_findplayer:
                    msg = LanguageUtil.GetText("查找好友");
                    break;

                case ResponseCode.chat_not_online:
                    msg = LanguageUtil.GetText("对方不在线");
                    break;

                case ResponseCode.chat_cannot_use_channel:
                    msg = LanguageUtil.GetText("不能使用该频道");
                    break;

                // Chat send failures each get a distinct key, so the caller can show why a message
                // was refused without inspecting the code itself.
                case ResponseCode.chat_money_not_enough:
                    msg = LanguageUtil.GetText("金钱不足");
                    break;

                case ResponseCode.chat_send_too_fast:
                    msg = LanguageUtil.GetText("发送频率过快");
                    break;

                case ResponseCode.chat_send_data_error:
                    msg = LanguageUtil.GetText("发送消息失败");
                    break;

                case ResponseCode.chat_send_data_tolong:
                    msg = LanguageUtil.GetText("发送数据太长");
                    break;

                case ResponseCode.chat_ban:
                    msg = LanguageUtil.GetText("你被禁言了");
                    break;

                case ResponseCode.name_too_long:
                    msg = LanguageUtil.GetText("名字太长了");
                    break;

                // The braces scope the local ladder variable to this case.
                case ResponseCode.chat_ladderid_error:
                {
                    // The ladder id comes from the global client parameters. Its name field is
                    // itself a text key, so two lookups happen: the format text, and the ladder's
                    // localized name, which fills {0}.
                    ILadder ladder = ProtoItemManager.getIItem<ILadder>(GlobalDefinition.ClientParmeter.chatWorldLadder);
                    msg = string.Format(LanguageUtil.GetText("达到{0}段位才能发言"), LanguageUtil.GetText(ladder.name));
                    break;
                }
                case ResponseCode.gift_code_err:
                    msg = LanguageUtil.GetText("兑换码错误");
                    break;

                case ResponseCode.gift_code_used:
                    msg = LanguageUtil.GetText("兑换码已经被使用了");
                    break;

                case ResponseCode.gift_code_use_one:
                    msg = LanguageUtil.GetText("此类型兑换码每人只能使用一个");
                    break;

                // The three achievement codes share one lookup. Its key is the fixed prefix
                // followed by the enum name of code, for example the prefix then
                // achieve_awardid_error. Each of these codes therefore needs a text item stored
                // under that combined key, or msg becomes null.
                case ResponseCode.achieve_guid_error:
                case ResponseCode.achieve_not_complete:
                case ResponseCode.achieve_awardid_error:
                    msg = LanguageUtil.GetText("领取失败 " + code);
                    break;

                // A suspended account gets its own key, so it is reported separately from a wrong
                // account or password.
                case ResponseCode.account_be_reject:
                    msg = LanguageUtil.GetText("账号被封停");
                    break;

                // The king and soldier codes come in matching triples: not enough chips, a missing
                // chip item, and level already at maximum.
                case ResponseCode.king_not_enough:
                    msg = LanguageUtil.GetText("国王碎片不足");
                    break;

                case ResponseCode.no_king_chip:
                    msg = LanguageUtil.GetText("没有这个国王碎片");
                    break;

                case ResponseCode.king_level_max:
                    msg = LanguageUtil.GetText("国王等级达到上限");
                    break;

                case ResponseCode.soldier_not_enough:
                    msg = LanguageUtil.GetText("兵种碎片不足");
                    break;

                case ResponseCode.no_soldier_chip:
                    msg = LanguageUtil.GetText("没有这个兵种碎片");
                    break;

                case ResponseCode.soldier_level_max:
                    msg = LanguageUtil.GetText("兵种等级达到上限");
                    break;

                // This reuses the key of not_enough_gold, so both codes show identical text.
                case ResponseCode.money_not_enough:
                    msg = LanguageUtil.GetText("没有足够的金币");
                    break;

                case ResponseCode.has_king:
                    msg = LanguageUtil.GetText("已拥有该国王");
                    break;

                case ResponseCode.has_soldier:
                    msg = LanguageUtil.GetText("已拥有该兵种");
                    break;

                case ResponseCode.not_open_survival:
                    msg = LanguageUtil.GetText("大逃杀关闭提示语");
                    break;

                // The three red-bag codes cover remaining uses, an activity not yet started and
                // bag supply; like every non-success code, they return false.
                case ResponseCode.no_times_can_use:
                    msg = LanguageUtil.GetText("红包活动剩余次数不足");
                    break;

                case ResponseCode.has_not_start_time:
                    msg = LanguageUtil.GetText("红包活动未开启");
                    break;

                case ResponseCode.not_enough_red_bag:
                    msg = LanguageUtil.GetText("红包数量不足领取失败");
                    break;

                // fail resolves to the same key as the default chosen before the switch, so its
                // message matches that of an unlisted failure code.
                case ResponseCode.fail:
                    msg = LanguageUtil.GetText("操作失败");
                    break;
            }
            return isSuccess;
        }
    }
}
