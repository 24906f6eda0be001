//======================================
namespace LANRAREL
{
///<summary>
///所有命令的type:command 映射类.
///</summary>
public class CommandList
{
	/// <summary>
	/// Binds each numeric message id to a prototype instance of its message class. The order of the
	/// calls carries no meaning, and the ids are not sorted. Each id here must equal the
	/// COMMAND_TYPE constant and the base() argument of the class it is paired with, or a message
	/// read under one id would be parsed with another class's field layout.
	/// </summary>
	public static void RegisterCommands()
	{
		Command.Register(1074, new StarPunish()); //<非响应>玩家静星事件通知消息
		Command.Register(4013, new ItemRecharge()); //<请求>玩家充值点卡道具
		Command.Register(4006, new ItemObstainNotify()); //<通知>玩家获得道具通知
		Command.Register(1101, new DanceScoreNewRecordNotify()); //<非响应>跳舞最高分，通知消息
		Command.Register(1051, new DanceStart()); //<非响应>跳舞开始，通知消息
		Command.Register(1009, new PlayerMove());
		Command.Register(1001, new RoomCreate());
		Command.Register(1093, new PlayerAeratinBegin()); //<请求>玩家随机表情招待
		Command.Register(1303, new FactionContribute()); //<请求>世界赠送世界贡献度
		Command.Register(1096, new DanceIndividualRoundScoreNotify()); //<非响应>个人竞技轮次得分，通知消息
		Command.Register(1003, new RoomEnter());
		Command.Register(4012, new ItemLotteryOpenNotify()); //<非响应>通知客户端幸运礼盒随机的道具
		Command.Register(4002, new ItemActivate_Re());
		Command.Register(4014, new ItemRecharge_Re());
		Command.Register(4016, new ItemSell_Re());
		Command.Register(4068, new InventoryDesignActive_Re());
		Command.Register(1077, new DanceLeave_Re()); //<非响应>玩家请求离开舞曲的响应
		Command.Register(4020, new ItemShoppingSend_Re());
		Command.Register(1085, new BubbleKeyNormal());
		Command.Register(1406, new ObtainTask()); //<请求>获取任务
		Command.Register(4009, new ItemShopping()); //<请求>玩家购买道具
		Command.Register(4004, new ItemUse_Re());
		Command.Register(1073, new DanceAct()); //<请求>跳舞动作
		Command.Register(4019, new ItemShoppingSend()); //<请求>玩家赠送道具
		Command.Register(1007, new RoomOperate());
		Command.Register(4062, new InventoryGet_Re());
		Command.Register(1097, new DanceTeamRoundScoreNotify()); //<非响应>团体竞技轮次得分，通知消息
		Command.Register(1005, new RoomLeave()); //<请求>请求离开当前房间
		Command.Register(2504, new MusicCollectionGet()); //<请求>获取玩家收藏的曲目
		Command.Register(2502, new MusicCollectionRemove()); //<请求>删除玩家收藏的曲目
		Command.Register(4066, new InventoryDesignSave_Re());
		Command.Register(4063, new InventoryEnlarge()); //<请求>[/Request]背包格子扩大
		Command.Register(1013, new RoomDetailInfo()); //<请求>获取房间详细信息
		Command.Register(1078, new DanceLeaveNotify()); //<非响应>通知玩家离开舞曲(非玩家主动)
		Command.Register(2500, new MusicCollectionAdd()); //<请求>玩家收藏音乐(2012/11/1)
		Command.Register(4061, new InventoryGet()); //<请求>获取背包信息
		Command.Register(4011, new ItemGiftBagOpenNotify());
		Command.Register(4065, new InventoryDesignSave()); //<请求>[/Request]保存快捷键配置
		Command.Register(1402, new DeleteTask()); //<请求>玩家删除任务
		Command.Register(1076, new DanceLeave()); //<请求>玩家请求离开舞曲
		Command.Register(1098, new DanceTeamMutualValueNotify()); //<非响应>团体竞技默契值，通知消息
		Command.Register(4007, new ItemExpireNotify()); //<非响应>通知客户端道具过期
		Command.Register(4003, new ItemUse()); //<请求>玩家使用道具
		Command.Register(1053, new DanceSync()); //<非响应>通知跳舞倒计时
		Command.Register(4017, new ItemSend()); //<请求>玩家赠送道具
		Command.Register(4064, new InventoryEnlarge_Re());
		Command.Register(1015, new RoomMember());
		Command.Register(1011, new PlayerStopMove()); //<请求>角色走动通知
		Command.Register(1069, new KeyStar()); //<请求>玩家选定星图某个按键的命令
		Command.Register(1068, new DanceVoteInfo()); //<请求>获取投票数据
		Command.Register(4010, new ItemShopping_Re());
		Command.Register(1202, new RoomAction()); //<请求>请求动作+in
		Command.Register(1052, new DanceStartConfirm()); //<请求>跳舞准备好，对舞曲请求开始的确认命令
		Command.Register(1408, new ObtainTaskReward()); //<请求>请求任务领取命令
		Command.Register(1412, new OpenInterface()); //<请求>打开界面
		Command.Register(4018, new ItemSend_Re());
		Command.Register(4015, new ItemSell());
		Command.Register(4031, new ItemMultiSell()); //<请求>玩家出售多个道具通知
		Command.Register(4032, new ItemMultiSell_Re());
		Command.Register(4005, new ItemUseNotify()); //<通知>玩家使用道具通知
		Command.Register(1208, new PlayerLoadingPercent()); //<请求>玩家加载百分比
		Command.Register(1057, new DanceEnterNotify()); //<请求>玩家通知需要进入舞曲
		Command.Register(4001, new ItemActivate()); //<请求>玩家激活断档道具
		Command.Register(1061, new KeyRhythm()); //<请求>玩家选定节奏图某个按键的命令
		Command.Register(1204, new RoomActionEnd()); //<请求>玩家动作结束
		Command.Register(2816, new ActivityOpenServerDetailNotify()); //<通知>登录领取开服活动信息
		Command.Register(2821, new ActivityObtainReward_Re());
		Command.Register(2822, new OpenServerObtainReward()); //<请求>领取开服活动奖励
		Command.Register(2820, new ActivityObtainReward()); //<请求>获取活动奖励
		Command.Register(2823, new OpenServerObtainReward_Re());
		Command.Register(2900, new DanceRewardNotify()); //<非响应>发放奖励的通知
		Command.Register(2804, new ActivityMaintainCompensationDetailNotify()); //<通知>进入游戏通知客户端补偿活动信息
		Command.Register(3607, new SignUpStatusNotify()); //<通知>玩家报名状态
		Command.Register(4029, new ItemCombine()); //<请求>玩家进行道具合成
		Command.Register(4030, new ItemCombine_Re());
		Command.Register(3514, new StageObtainStarReward()); //<请求>玩家领取闯关集星宝箱
		Command.Register(3518, new StageObtainNotDrawReward()); //<请求>玩家领取未返鲤的奖励
		Command.Register(3521, new StageAddPoint()); //<请求>玩家添加不返鲤奖励积分请求
		Command.Register(2825, new ActivityAccumulateChargeNotify()); //<非响应>累积充值活动
		Command.Register(2826, new ActivityAccumulateComsumeNotify()); //<非响应>累积消费活动
		Command.Register(3200, new LevelUpRewardInfoNotify()); //<通知>玩家等级奖励信息通知
		Command.Register(3202, new LevelUpRewardObtain_Re());
		Command.Register(3525, new StageObtainRmoneyRewardInfoNotify()); //<通知>闯关奖励鲤鱼卡通知
		Command.Register(3524, new StageObtainRmoneyReward_Re());
		Command.Register(4302, new WebTouchGetReward_Re());
		Command.Register(2834, new ConsumeObtainTwoGet()); //<请求>累计消费第二阶段领取
		Command.Register(2835, new ConsumeObtainTwoGet_Re());
		Command.Register(2840, new ConsumeObtainTwoInfoNotify());
		Command.Register(2832, new ChargeObtainThreeGet()); //<请求>累计充值第三阶段领取
		Command.Register(2833, new ChargeObtainThreeGet_Re());
		Command.Register(2839, new ChargeObtainThreeInfoNotify());
		Command.Register(2836, new ConsumeObtainThreeGet()); //<请求>累计消费第三阶段领取
		Command.Register(2837, new ConsumeObtainThreeGet_Re());
		Command.Register(2841, new ConsumeObtainThreeInfoNotify());
		Command.Register(3508, new StageSelect());
		Command.Register(1305, new FactionModifyName());
		Command.Register(1307, new FactionModifyTitleName());
		Command.Register(3106, new RingUpgrade());
		Command.Register(3108, new RingActivate());
		Command.Register(3110, new RingKeep());
		Command.Register(3115, new RingAbandon());
		Command.Register(3401, new GetAllDanceScoreRecord());
		Command.Register(3403, new GetDanceScoreRecord());
		Command.Register(4301, new WebTouchGetReward());
		Command.Register(1002, new RoomCreate_Re());
		Command.Register(1019, new RoomNotify()); //<非响应>通知客户端房间信息
		Command.Register(1203, new RoomAction_Re());
		Command.Register(1010, new PlayerMoveNotify()); //<非响应>在场角色走动通知
		Command.Register(1200, new RoomRandomEnter()); //<请求>请求随机进入一个房间
		Command.Register(1006, new RoomLeave_Re()); //<响应>玩家请求离开当前房间
		Command.Register(1004, new RoomEnter_Re()); //<响应>进入房间
		Command.Register(1012, new PlayerStopMoveNotify()); //<非响应>在场角色停止走动通知
		Command.Register(1008, new RoomOperate_Re()); //<非响应>房间操作通知
		Command.Register(1201, new RoomRandomEnter_Re());
		Command.Register(2012, new GetPlayerShowInfo_Re());
		Command.Register(2011, new GetPlayerShowInfo()); //<请求>查看玩家信息
		Command.Register(2005, new MoneyNotify()); //<非响应>游戏币通知
		Command.Register(2003, new CashNotify()); //<非响应>点券通知
		Command.Register(2004, new BindCashNotify()); //<非响应>绑定点券通知
		Command.Register(1400, new GetTaskInfo()); //<请求>玩家任务请求
		Command.Register(1401, new GetTaskInfo_Re()); //<响应>玩家任务请求响应
		Command.Register(1405, new VaryTaskNotify()); //<非响应>任务变化通知
		Command.Register(1404, new FinishTaskNotify()); //<非响应>完成任务通知
		Command.Register(2016, new PlayerVIPInfoUpdate()); //<请求>玩家VIP更新通知
		Command.Register(2006, new PlayerLevelUp()); //<非响应>玩家升级通知
		Command.Register(3201, new LevelUpRewardObtain()); //<请求>玩家等级奖励领取
		Command.Register(3000, new ModifyName()); //<请求>修改玩家姓名
		Command.Register(3001, new ModifyName_Re());
		Command.Register(3005, new GetFormerName()); //<请求>查询玩家姓名历史
		Command.Register(3006, new GetFormerName_Re());
		Command.Register(1066, new MusicEnd());
#if UNDEFINED_MESSAGES
		// Classes that no other file names and whose fields nothing tells: they are not written, so
		// their registrations stay out of the build (README, "Messages not written").
		Command.Register(2023, new CashAddAwardsNotify()); //<通知>VIP每日奖励通知
		Command.Register(2002, new BaseInfoNotify()); //<UNKNOW>基础信息通知
		Command.Register(2001, new AcquireLoginInfo()); //<请求>获取玩家登陆信息
		Command.Register(2014, new PlayerVIPExpNotify()); //<非响应>玩家VIP经验值通知
		Command.Register(2009, new BasicInfoUpdate_Re());
		Command.Register(2209, new LoveEventFinishNotify()); //<通知>恋爱任务完成通知
		Command.Register(1205, new RoomActionEnd_Re());
		Command.Register(2300, new AstrologyDetailNotify()); //<通知>星象星座信息通知
		Command.Register(1056, new GetGameInfo_Re());
		Command.Register(1410, new RandomTaskNotify()); //<非响应>随机任务通知
		Command.Register(4025, new ShoppingCartGet()); //<请求>玩家查看购物车
		Command.Register(2017, new PlayerVIPPrivilegeSet()); //<请求>玩家设置书生特权
		Command.Register(2054, new PlayerCustomizeDataSet()); //<请求>设置玩家自定义数据
		Command.Register(2039, new PlayerGoodRequireDel_Re());
		Command.Register(4081, new EquipmentGet()); //<请求>获取装备
		Command.Register(1079, new StarRoundFullComboNotify()); //<非响应>点星所有轮次的FullCombo，通知消息
		Command.Register(2033, new PlayerScheduleAward()); //<请求>玩家领取进度奖励
		Command.Register(1209, new PlayerLoadingPercentNotify()); //<非响应>玩家加载百分比通知
		Command.Register(10001, new DebugGSCmd_Re()); //!<调试命令响应
		Command.Register(1090, new LoverAeratinEndNotify()); //<非响应>恋爱表情招待结束通知
		Command.Register(1014, new RoomDetailInfo_Re());
		Command.Register(2055, new PopularityNotify()); //<非响应>玩家人气值通知
		Command.Register(1301, new FactionInfoUpdateNotify()); //<非响应>世界信息更新并通知
		Command.Register(1212, new RoomBroadCastFactionModifyTitleName()); //<请求>当前城镇广播世界修改称号名字
		Command.Register(1064, new RhythmComboNotify()); //<非响应>Combo 的值
		Command.Register(1072, new StarPlayerStatusNotify()); //<非响应>玩家舞蹈状态通知(点星)
		Command.Register(4024, new ShoppingCartDel_Re());
		Command.Register(1409, new ObtainTaskReward_Re()); //<响应>领取任务奖励响应
		Command.Register(1081, new StarLoverRoundWinnerNotify()); //<非响应>点星一轮恋人胜者通知
		Command.Register(1403, new DeleteTask_Re());
		Command.Register(1016, new RoomMember_Re()); //<非响应>房间内成员名字
		Command.Register(2010, new CashAddActivityAwardNotify()); //<通知>活动奖励通知
		Command.Register(2031, new PlayerScheduleGet()); //<请求>玩家进度查询命令
		Command.Register(2053, new PlayerDailyParamNotify()); //<非响应>玩家每日一些参数通知
		Command.Register(1207, new RoomActionAck()); //<非响应>通知玩家参与动作+Ack
		Command.Register(4027, new MoneyBagOpenNotify()); //<通知>玩家打开货币袋通知
		Command.Register(2020, new PlayerVIPAwardGet_Re());
		Command.Register(2200, new LoverPrivateNotify()); //<非响应>通知恋人关系信息
		Command.Register(2034, new PlayerScheduleAward_Re());
		Command.Register(2008, new BasicInfoUpdate()); //<请求>基础信息更新
		Command.Register(1063, new VosPlayerStatusNotify()); //<非响应>玩家舞蹈状态通知(节奏感应)
		Command.Register(1206, new RoomActionRequest()); //<请求>玩家请求动作实例包括玩家的参与情况
		Command.Register(1091, new PlayerAeratinEndNotify()); //<非响应>表情招待结束通知
		Command.Register(2212, new LoverBreakNotify()); //<非响应>恋人关系解除通知
		Command.Register(2037, new PlayerGoodRequireList_Re());
		Command.Register(4082, new EquipmentGet_Re());
		Command.Register(2036, new PlayerGoodRequireList()); //<请求>玩家请求返还
		Command.Register(2400, new CollectStarNotify()); //<非响应>点星点数通知
		Command.Register(2404, new CollectStarConvertBindCash()); //<请求>点星兑换绑定点券
		Command.Register(2207, new LoverEventsGet()); //<请求>获取恋爱任务
		Command.Register(2403, new CollectStarBuy_Re());
		Command.Register(4021, new ShoppingCartAdd()); //<请求>玩家添加进购物车
		Command.Register(2018, new PlayerVIPPrivilegeSet_Re());
		Command.Register(1065, new RhythmBurst()); //<非响应>乱点警告的通知
		Command.Register(1211, new RoomActionPerform_Re());
		Command.Register(2304, new AstrologyGoldStarConvert());
		Command.Register(2302, new AstrologyNormalStarConvert());
		Command.Register(1304, new FactionContribute_Re());
		Command.Register(1306, new FactionModifyName_Re());
		Command.Register(1308, new FactionModifyTitleName_Re());
		Command.Register(2206, new LoveValueNotify()); //<非响应>爱情值改变通知
		Command.Register(2051, new PlayerCashAddAwardGet()); //<请求>获取每日登录奖励
		Command.Register(2402, new CollectStarBuy()); //<请求>点星购买物品
		Command.Register(1407, new ObtainTask_Re()); //<响应>获取任务响应
		Command.Register(4022, new ShoppingCartAdd_Re());
		Command.Register(2041, new PlayerScheduleUpdateNotify()); //<非响应>玩家进度更新通知
		Command.Register(2208, new LoverEventsGet_Re());
		Command.Register(1075, new StarPunishNotify()); //<非响应>队友通知被解除静星惩罚绑定
		Command.Register(1088, new BubblePlayerStatusNotify()); //<非响应>玩家舞蹈状态通知(泡泡点点点)
		Command.Register(2503, new MusicCollectionRemove_Re());
		Command.Register(2038, new PlayerGoodRequireDel());
		Command.Register(1080, new StarRoundWinnerNotify()); //<非响应>点星单轮胜者通知
		Command.Register(2035, new PlayerShopTrialNotify()); //<非响应>玩家试用通知
		Command.Register(3007, new PVPMusicEnd()); //<非响应>pvp音乐结束
		Command.Register(2032, new PlayerScheduleGet_Re());
		Command.Register(1055, new GetGameInfo()); //<请求>客户端请求得到游戏的详细的基本信息通知
		Command.Register(1082, new StarLoverMutualNotify()); //<非响应>星侣默契度通知
		Command.Register(2405, new CollectStarConvertBindCash_Re());
		Command.Register(2015, new PlayerVIPDailyAwardNotify()); //<非响应>玩家VIP每日奖励通知
		Command.Register(1094, new PlayerAeratinBeginNotify()); //<非响应>表情招待开始通知
		Command.Register(4067, new InventoryDesignActive());
		Command.Register(10000, new DebugGSCmd()); //!<调试命令
		Command.Register(2211, new LoverNotify()); //<非响应>通知恋爱值通知
		Command.Register(1067, new PlayerVote());
		Command.Register(1210, new RoomActionPerform()); //<请求>在下一阶段内，做某件事
		Command.Register(2040, new PlayerGoodRequireAddNotify()); //<非响应>玩家清单录入时的通知消息
		Command.Register(2013, new PlayerVIPLevelUp()); //<请求>玩家VIP升级
		Command.Register(4026, new ShoppingCartGet_Re());
		Command.Register(4023, new ShoppingCartDel());
		Command.Register(4083, new EquipChangeNotify()); //<请求>通知装备更改
		Command.Register(2205, new LoverForceBreakNotify()); //<非响应>恋人强制分手通知
		Command.Register(2305, new AstrologyGoldStarConvert_Re());
		Command.Register(2303, new AstrologyNormalStarConvert_Re());
		Command.Register(2007, new ExpNotify()); //<非响应>经验值通知
		Command.Register(2019, new PlayerVIPAwardGet());
		Command.Register(1092, new TeamAeratinEndNotify()); //<非响应>跳舞队伍表情招待结束通知
		Command.Register(2600, new BuffNotify()); //<通知>宝珠通知
		Command.Register(3008, new PVPUpdateNotify()); //<非响应>通知更新
		Command.Register(2501, new MusicCollectionAdd_Re());
		Command.Register(2505, new MusicCollectionGet_Re());
		Command.Register(3404, new GetDanceScoreRecord_Re());
		Command.Register(3402, new GetAllDanceScoreRecord_Re());
		Command.Register(1087, new BubbleRoundWinnerNotify()); //<非响应>泡泡一轮胜者通知
		Command.Register(2052, new PlayerCashAddAwardGet_Re());
		Command.Register(2817, new ActivityOpenServerEnd()); //<通知>开服活动结束通知
		Command.Register(2061, new SetPlayerBloodType_Re());
		Command.Register(2805, new ActivityMaintainCompensationObtainReward()); //<请求>领取停机补偿活动奖励
		Command.Register(2806, new ActivityMaintainCompensationObtainReward_Re());
		Command.Register(3601, new SignUp()); //<请求>玩家进行报名
		Command.Register(3602, new SignUp_Re());
		Command.Register(3603, new SignUpDelay()); //<请求>玩家进行报名延期
		Command.Register(3604, new SignUpDelay_Re());
		Command.Register(3605, new SignUpObtainReward()); //<请求>玩家领取报名奖励
		Command.Register(3606, new SignUpObtainReward_Re());
		Command.Register(3516, new StagePointNotify()); //<通知>当前关卡剩余积分通知
		Command.Register(3515, new StageObtainStarReward_Re());
		Command.Register(3507, new StageInfoAllNotify()); //<通知>玩家星图挑战进度信息
		Command.Register(3510, new StageHideUnlockNotify()); //<通知>玩家星图关卡解锁
		Command.Register(3511, new StageFinishNotify()); //<通知>玩家星图关卡挑战成功结果通知
		Command.Register(3517, new StageFailNotify()); //<通知>玩家星图关卡挑战失败结果通知
		Command.Register(3513, new StageCurrentNotify()); //<通知>玩家进入星图关卡通知
		Command.Register(3520, new StageNotDrawRewardNotiy()); //<通知>玩家连续多次过关后的奖励通知
		Command.Register(3519, new StageObtainNotDrawReward_Re());
		Command.Register(3522, new StageAddPoint_Re());
		Command.Register(3512, new StageResultNotify()); //<通知>玩家星图关卡挑战完成结果通知
		Command.Register(1411, new TaskHistoryNotify()); //<通知>任务历史通知
		Command.Register(3701, new RecommendGetInvationCode()); //<请求>玩家请求获取邀请码
		Command.Register(3702, new RecommendGetInvationCode_Re());
		Command.Register(3703, new RecommendRetriveInvationRewardCash()); //<请求>玩家请求领取被邀请的奖励
		Command.Register(3704, new RecommendRetriveInvationRewardCash_Re());
		Command.Register(3705, new RecommendGetInvationData()); //<请求>玩家请求获取邀请数据
		Command.Register(3706, new RecommendGetInvationData_Re());
		Command.Register(3707, new RecommendInvationDataNotify()); //<通知>玩家邀请数据通知
		Command.Register(3803, new OnlineRewardCanObtainRewardNotify()); //<通知>在线奖励可以领取
		Command.Register(3801, new OnlineRewardObtainReward()); //<请求>领取在线奖励
		Command.Register(3802, new OnlineRewardObtainReward_Re());
		Command.Register(3804, new OnlineRewardNotify()); //<通知>在线通知
		Command.Register(3901, new CloseTestRewardNotify()); //<通知>封测奖励
		Command.Register(3111, new RingKeep_Re());
		Command.Register(3116, new RingAbandon_Re());
		Command.Register(3109, new RingActivate_Re());
		Command.Register(3107, new RingUpgrade_Re());
		Command.Register(3100, new RoomWedInfoNotify()); //<通知>婚戒信息通知
		Command.Register(3114, new SpouseNotify()); //<通知>结婚通知
		Command.Register(3523, new StageObtainRmoneyReward()); //<请求>领取闯关奖励鲤鱼卡
		Command.Register(4103, new AccumulateLoginStatusNotify()); //<通知>玩家累积登录状态通知
		Command.Register(4101, new AccumulateLoginObtainReward()); //<请求>累积登录领取奖励
		Command.Register(4102, new AccumulateLoginObtainReward_Re());
		Command.Register(3117, new RingInfoUpdateNotify());
		Command.Register(1413, new DatingTaskNotify());
		Command.Register(1120, new ModeQuestionNotify()); //<通知>通知玩家开启某种模式的答题功能
		Command.Register(1121, new ModeQuestionPlayerResponse()); //<请求>玩家答题答案向GS提交
		Command.Register(1122, new ModeQuestionPlayerResponse_Re());
		Command.Register(1123, new ModeQuestionResult()); //<通知>结束的房间，答案公布
		Command.Register(1124, new ModeQuestionPrivityNotify()); //<通知>通知客户端权限
		Command.Register(2830, new ChargeObtainTwoGet()); //<请求>累计充值第二阶段领取
		Command.Register(2831, new ChargeObtainTwoGet_Re());
		Command.Register(2838, new ChargeObtainTwoInfoNotify());
#endif
	}
}
}
//======================================
/*	
	request:	role->gs	protocol:<request/> 
	
	purpose: 累计消费第三阶段领取
*/
namespace LANRAREL
{
/// <summary>
/// Request with no body: marshal writes nothing and unmarshal reads nothing, so the id alone
/// carries the request for the third-stage consume reward.
/// </summary>
public class ConsumeObtainThreeGet : Command
{
	public const int COMMAND_TYPE = 2836;
	
	/// <summary>
	/// The base id must stay equal to COMMAND_TYPE and to the id registered for this class.
	/// </summary>
	public ConsumeObtainThreeGet() : base(2836)
	{ }

	/// <summary>
	/// There are no fields to copy, so a fresh instance is a full copy.
	/// </summary>
	public override object Clone()
	{
		ConsumeObtainThreeGet g = new ConsumeObtainThreeGet();
		return g;
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		return os;
	}
}
}
//======================================
/*	
	response:	gs->role	protocol:<response/>
	purpose: 累计消费第三阶段领取
*/
namespace LANRAREL
{
public class ConsumeObtainThreeGet_Re : Command
{
	public const int COMMAND_TYPE = 2837;
	/// <summary>
	/// Zero means success. Because the constructor also sets it to zero, a response that has not
	/// been unmarshalled yet reads as a success.
	/// </summary>
	public int retcode;	// 0.成功 
	public int id;
	public int activity_id;
	public int total_consume;
	/// <summary>
	/// A count of claimed rewards, unlike the second stage, which uses a bitmask.
	/// </summary>
	public int obtain_reward_nums;	// 领取数量（重要）
	
	public ConsumeObtainThreeGet_Re() : base(2837)
	{ 
		retcode = 0;
		id = 0;
		activity_id = 0;
		total_consume = 0;
		obtain_reward_nums = 0;
	}

	/// <summary>
	/// Copies every field. A new field added to the class must also be added here, or clones will
	/// carry its default value.
	/// </summary>
	public override object Clone()
	{
		return new ConsumeObtainThreeGet_Re(){
			retcode = retcode,
			id = id,
			activity_id = activity_id,
			total_consume = total_consume,
			obtain_reward_nums = obtain_reward_nums
		};
	}
	
	/// <summary>
	/// Field order on the wire is retcode, id, activity_id, total_consume, obtain_reward_nums. Each
	/// is an int, 20 bytes in all if the stream writes ints as 4 bytes. unmarshal must read in
	/// exactly this order.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(retcode);
		os.marshal(id);
		os.marshal(activity_id);
		os.marshal(total_consume);
		os.marshal(obtain_reward_nums);
			
		return os;
	}
	
	/// <summary>
	/// Mirrors marshal field for field. Reordering either method alone would silently swap values,
	/// because every field is an int.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		
		retcode = os.unmarshal_int();
		id = os.unmarshal_int();
		activity_id = os.unmarshal_int();
		total_consume = os.unmarshal_int();
		obtain_reward_nums = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
	purpose: 累计消费第三阶段信息通知
*/
namespace LANRAREL
{
/// <summary>
/// Third-stage consume status pushed by the server. It has the same layout as the response without
/// retcode and activity_id.
/// </summary>
public class ConsumeObtainThreeInfoNotify : Command
{
	public const int COMMAND_TYPE = 2841;
	public int id;
	public int total_consume;
	public int obtain_reward_nums;
	
	public ConsumeObtainThreeInfoNotify() : base(2841)
	{ 
		id = 0;
		total_consume = 0;
		obtain_reward_nums = 0;
	}

	public override object Clone()
	{
		return new ConsumeObtainThreeInfoNotify(){
			id = id,
			total_consume = total_consume,
			obtain_reward_nums = obtain_reward_nums
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(id);
		os.marshal(total_consume);
		os.marshal(obtain_reward_nums);
			
		return os;
	}
	
	/// <summary>
	/// Three ints in the same order as marshal.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		id = os.unmarshal_int();
		total_consume = os.unmarshal_int();
		obtain_reward_nums = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	request:	role->gs	protocol:<request/> 
	
	purpose: 累计消费第二阶段领取
*/
namespace LANRAREL
{
/// <summary>
/// Request with no body for the second-stage consume reward. It is answered by
/// ConsumeObtainTwoGet_Re under id 2835.
/// </summary>
public class ConsumeObtainTwoGet : Command
{
	public const int COMMAND_TYPE = 2834;
	
	public ConsumeObtainTwoGet() : base(2834)
	{ }

	public override object Clone()
	{
		ConsumeObtainTwoGet g = new ConsumeObtainTwoGet();
		return g;
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		return os;
	}
}
}
//======================================
/*	
	response:	gs->role	protocol:<response/>
	purpose: 累计消费第二阶段领取
*/
namespace LANRAREL
{
/// <summary>
/// Response for the second stage. It carries today's consumption plus a reward bitmask, where the
/// third stage carries a running total plus a count.
/// </summary>
public class ConsumeObtainTwoGet_Re : Command
{
	public const int COMMAND_TYPE = 2835;
	/// <summary>
	/// Zero means success, and it is also the value before unmarshal runs.
	/// </summary>
	public int retcode;	// 0.成功 
	public int id;
	public int activity_id;
	public int today_consume;
	/// <summary>
	/// The claimed rewards come as a set packed into one 32-bit int rather than as a count. For
	/// example, a value of 5 (binary 101) marks bits 0 and 2. Only 32 flags fit, and bit 31 turns
	/// the int negative.
	/// </summary>
	public int obtain_reward_mask;	// 领取掩码，表示领取的集合（重要）
	
	public ConsumeObtainTwoGet_Re() : base(2835)
	{ 
		retcode = 0;
		id = 0;
		activity_id = 0;
		today_consume = 0;
		obtain_reward_mask = 0;
	}

	/// <summary>
	/// Same rule as the other Clone methods: every added field must be copied here as well.
	/// </summary>
	public override object Clone()
	{
		return new ConsumeObtainTwoGet_Re(){
			retcode = retcode,
			id = id,
			activity_id = activity_id,
			today_consume = today_consume,
			obtain_reward_mask = obtain_reward_mask
		};
	}
	
	/// <summary>
	/// The wire order here must match unmarshal below. Since all five fields are ints, a mismatch
	/// would not fail, it would just assign the wrong values.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(retcode);
		os.marshal(id);
		os.marshal(activity_id);
		os.marshal(today_consume);
		os.marshal(obtain_reward_mask);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		
		retcode = os.unmarshal_int();
		id = os.unmarshal_int();
		activity_id = os.unmarshal_int();
		today_consume = os.unmarshal_int();
		obtain_reward_mask = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
	purpose: 累计消费第二阶段信息通知
*/
namespace LANRAREL
{
/// <summary>
/// Second-stage status push. Its layout is the response minus retcode and activity_id.
/// </summary>
public class ConsumeObtainTwoInfoNotify : Command
{
	public const int COMMAND_TYPE = 2840;
	public int id;
	public int today_consume;
	/// <summary>
	/// Same bitmask meaning as in ConsumeObtainTwoGet_Re.
	/// </summary>
	public int obtain_reward_mask;
	
	public ConsumeObtainTwoInfoNotify() : base(2840)
	{ 
		id = 0;
		today_consume = 0;
		obtain_reward_mask = 0;
	}

	public override object Clone()
	{
		return new ConsumeObtainTwoInfoNotify(){
			id = id,
			today_consume = today_consume,
			obtain_reward_mask = obtain_reward_mask
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(id);
		os.marshal(today_consume);
		os.marshal(obtain_reward_mask);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		id = os.unmarshal_int();
		today_consume = os.unmarshal_int();
		obtain_reward_mask = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	request:	role->gs	protocol:<request/> 
*/
namespace LANRAREL
{
/// <summary>
/// Dance action request. It holds a 64-bit role id followed by two ints.
/// </summary>
public class DanceAct : Command
{
	public const int COMMAND_TYPE = 1073;
	public long roleid;
	public int tableid;
	public int actid;
	
	public DanceAct() : base(1073)
	{ 
		roleid = 0;
		tableid = 0;
		actid = 0;
	}

	public override object Clone()
	{
		return new DanceAct(){
			roleid = roleid,
			tableid = tableid,
			actid = actid
		};
	}

	/// <summary>
	/// Order: long roleid, int tableid, int actid. unmarshal reads them back in the same order and
	/// with the same widths.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(roleid);
		os.marshal(tableid);
		os.marshal(actid);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		// The role id is 64-bit, so it is read with unmarshal_long. The two ints that follow start
		// 8 bytes in.
		roleid = os.unmarshal_long();
		tableid = os.unmarshal_int();
		actid = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	response:	gs->role	protocol:<response/>
*/
namespace LANRAREL
{
/// <summary>
/// Registered under id 1057. It carries only the role id.
/// </summary>
public class DanceEnterNotify : Command
{
	public const int COMMAND_TYPE = 1057;
	public long roleid;	// 通知角色进入跳舞状态
	
	public DanceEnterNotify() : base(1057)
	{ 
		roleid = 0;
	}

	public override object Clone()
	{
		return new DanceEnterNotify(){
			roleid = roleid
		};
	}
	
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(roleid);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		
		roleid = os.unmarshal_long();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Per-player scores for one round of individual competition.
/// </summary>
public class DanceIndividualRoundScoreNotify : Command
{
	public const int COMMAND_TYPE = 1096;
	public int round;	// 第几轮的得分
	/// <summary>
	/// The players and scores lists are written and read as two separate vectors. Nothing here
	/// checks that they have the same length, so any pairing by index is left to the code that
	/// reads them.
	/// </summary>
	public LANRAREL.Common.LongVector players;	// 玩家
	public LANRAREL.Common.IntVector scores;	// 对应第几轮的得分
	
	public DanceIndividualRoundScoreNotify() : base(1096)
	{ 
		round = 0;
		players = new LANRAREL.Common.LongVector();
		scores = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		// The vectors are cloned, not shared, so changing a clone's lists leaves this message's
		// lists untouched.
		return new DanceIndividualRoundScoreNotify(){
			round = round,
			players = (LANRAREL.Common.LongVector)players.Clone(),
			scores = (LANRAREL.Common.IntVector)scores.Clone()
		};
	}

	/// <summary>
	/// The round number first, then the two vectors. Each vector's own marshal decides its length
	/// prefix.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(round);
		os.marshal(players);
		os.marshal(scores);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		round = os.unmarshal_int();
		// Fills the vector created in the constructor rather than returning a new one. The
		// constructor must always allocate players and scores before this runs.
		os.unmarshal(players);
		os.unmarshal(scores);
		return os;
	}
}
}
//======================================
/*	
	request:	role->gs	protocol:<request/> 
*/
namespace LANRAREL
{
/// <summary>
/// Empty request to leave the current dance. The server answers with DanceLeave_Re under id 1077.
/// </summary>
public class DanceLeave : Command
{
	public const int COMMAND_TYPE = 1076;
	
	public DanceLeave() : base(1076)
	{ }

	public override object Clone()
	{
		DanceLeave g = new DanceLeave();
		return g;
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Server-initiated removal from a dance, as opposed to the DanceLeave_Re response.
/// </summary>
public class DanceLeaveNotify : Command
{
	public const int COMMAND_TYPE = 1078;
	public long roleid;	// 通知角色离开
	public int errcode;	// 错误码
	
	public DanceLeaveNotify() : base(1078)
	{ 
		roleid = 0;
		errcode = 0;
	}

	public override object Clone()
	{
		return new DanceLeaveNotify(){
			roleid = roleid,
			errcode = errcode
		};
	}

	/// <summary>
	/// long roleid then int errcode, matched by unmarshal.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(roleid);
		os.marshal(errcode);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		roleid = os.unmarshal_long();
		errcode = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	response:	gs->role	protocol:<response/>
	purpose: 玩家请求离开舞曲的响应
*/
namespace LANRAREL
{
/// <summary>
/// Response to DanceLeave.
/// </summary>
public class DanceLeave_Re : Command
{
	public const int COMMAND_TYPE = 1077;
	/// <summary>
	/// Zero means success and is also the default before unmarshal.
	/// </summary>
	public int retcode;	// 0.成功 
	
	public DanceLeave_Re() : base(1077)
	{ 
		retcode = 0;
	}

	public override object Clone()
	{
		return new DanceLeave_Re(){
			retcode = retcode
		};
	}
	
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(retcode);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		
		retcode = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
	purpose: 发放奖励的通知
*/
namespace LANRAREL
{
/// <summary>
/// Reward push after a dance. It carries a return code and an item template id.
/// </summary>
public class DanceRewardNotify : Command
{
	public const int COMMAND_TYPE = 2900;
	/// <summary>
	/// Zero means success. item is meaningful to the reader only alongside that code.
	/// </summary>
	public int retcode;	// 0.成功 
	public int item;	// 奖励的物品模板ID 
	
	public DanceRewardNotify() : base(2900)
	{ 
		retcode = 0;
		item = 0;
	}

	public override object Clone()
	{
		return new DanceRewardNotify(){
			retcode = retcode,
			item = item
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(retcode);
		os.marshal(item);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		retcode = os.unmarshal_int();
		item = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Announcement with no body. The message id alone signals a new score record.
/// </summary>
public class DanceScoreNewRecordNotify : Command
{
	public const int COMMAND_TYPE = 1101;
	
	public DanceScoreNewRecordNotify() : base(1101)
	{ }

	public override object Clone()
	{
		DanceScoreNewRecordNotify g = new DanceScoreNewRecordNotify();
		return g;
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Start-of-dance announcement. It holds five scalar ints followed by the list of participating
/// roles.
/// </summary>
public class DanceStart : Command
{
	public const int COMMAND_TYPE = 1051;
	public int dancetype;	// 舞曲类型
	public int musicid;	// 音乐ID
	public int mode;	// 音乐模式
	public int scene;	// 场景
	public int seed;	// 随机种子
	/// <summary>
	/// The player list is filled in place by unmarshal. The constructor allocates it so that a
	/// fresh message both marshals and unmarshals without a null vector.
	/// </summary>
	public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.DanceRoleInfo> players;
	
	public DanceStart() : base(1051)
	{ 
		dancetype = 0;
		musicid = 0;
		mode = 0;
		scene = 0;
		seed = 0;
		players = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.DanceRoleInfo>();
	}

	public override object Clone()
	{
		// The player vector is cloned so the copy does not alias this message's list. The scalar
		// fields are copied by value.
		return new DanceStart(){
			dancetype = dancetype,
			musicid = musicid,
			mode = mode,
			scene = scene,
			seed = seed,
			players = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.DanceRoleInfo>)players.Clone()
		};
	}

	/// <summary>
	/// Five ints in a fixed order and then the player vector. The reader relies on this exact
	/// sequence.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(dancetype);
		os.marshal(musicid);
		os.marshal(mode);
		os.marshal(scene);
		os.marshal(seed);
		os.marshal(players);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		dancetype = os.unmarshal_int();
		musicid = os.unmarshal_int();
		mode = os.unmarshal_int();
		scene = os.unmarshal_int();
		seed = os.unmarshal_int();
		// Read last because it is written last. Any new scalar field must go at the same position
		// in both marshal and unmarshal.
		os.unmarshal(players);
		return os;
	}
}
}
//======================================
/*	
	request:	role->gs	protocol:<request/> 
*/
namespace LANRAREL
{
/// <summary>
/// Empty confirmation that the client is ready to start the dance.
/// </summary>
public class DanceStartConfirm : Command
{
	public const int COMMAND_TYPE = 1052;
	
	public DanceStartConfirm() : base(1052)
	{ }

	public override object Clone()
	{
		DanceStartConfirm g = new DanceStartConfirm();
		return g;
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Countdown announcement carrying a single int.
/// </summary>
public class DanceSync : Command
{
	public const int COMMAND_TYPE = 1053;
	/// <summary>
	/// The countdown value. It is an int, so a negative number would pass through unchecked.
	/// </summary>
	public int sec;	// 倒计时
	
	public DanceSync() : base(1053)
	{ 
		sec = 0;
	}

	public override object Clone()
	{
		return new DanceSync(){
			sec = sec
		};
	}

	/// <summary>
	/// Writes only sec. The stream is left positioned for whatever the caller appends next.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(sec);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		sec = os.unmarshal_int();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Team mutual-value announcement. Note the mixed widths: an int team followed by a short value.
/// </summary>
public class DanceTeamMutualValueNotify : Command
{
	public const int COMMAND_TYPE = 1098;
	public int team;	// 团队类型
	/// <summary>
	/// A 16-bit field, written by os.marshal(short) and read back with unmarshal_short. Changing
	/// its type to int would also change its width on the wire and shift every field after it.
	/// </summary>
	public short value;	// 团队默契值
	
	public DanceTeamMutualValueNotify() : base(1098)
	{ 
		team = 0;
		value = 0;
	}

	public override object Clone()
	{
		return new DanceTeamMutualValueNotify(){
			team = team,
			value = value
		};
	}

	/// <summary>
	/// Carries the voter and votee lists as two separate vectors.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(team);
		os.marshal(value);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		team = os.unmarshal_int();
		// The read width must match the short field. Reading an int here would take two extra
		// bytes that belong to the next message.
		value = os.unmarshal_short();
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Per-team scores for one round of team competition, laid out like the individual version with int
/// team indexes in place of long player ids.
/// </summary>
public class DanceTeamRoundScoreNotify : Command
{
	public const int COMMAND_TYPE = 1097;
	public int round;	// 第几轮的得分
	public LANRAREL.Common.IntVector teams;	// 队伍序号
	public LANRAREL.Common.IntVector scores;	// 对应第几轮的得分
	
	public DanceTeamRoundScoreNotify() : base(1097)
	{ 
		round = 0;
		// Allocated here because unmarshal fills these instances rather than replacing them.
		teams = new LANRAREL.Common.IntVector();
		scores = new LANRAREL.Common.IntVector();
	}

	public override object Clone()
	{
		return new DanceTeamRoundScoreNotify(){
			round = round,
			teams = (LANRAREL.Common.IntVector)teams.Clone(),
			scores = (LANRAREL.Common.IntVector)scores.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(round);
		os.marshal(teams);
		os.marshal(scores);
			
		return os;
	}
	
	/// <summary>
	/// The teams and scores vectors are filled in place, so the constructor must allocate both.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		round = os.unmarshal_int();
		os.unmarshal(teams);
		os.unmarshal(scores);
		return os;
	}
}
}
//======================================
/*	
	protocol:<announce/> 
*/
namespace LANRAREL
{
/// <summary>
/// Voting data: two parallel-looking long vectors. No check on their lengths appears here.
/// </summary>
public class DanceVoteInfo : Command
{
	public const int COMMAND_TYPE = 1068;
	public LANRAREL.Common.LongVector voter;	// 投票人
	public LANRAREL.Common.LongVector votee;	// 被票者
	
	public DanceVoteInfo() : base(1068)
	{ 
		// Both lists are created up front so that unmarshal can fill them in place.
		voter = new LANRAREL.Common.LongVector();
		votee = new LANRAREL.Common.LongVector();
	}

	public override object Clone()
	{
		// Deep copies of both vectors, so the clone never shares a list with this message.
		return new DanceVoteInfo(){
			voter = (LANRAREL.Common.LongVector)voter.Clone(),
			votee = (LANRAREL.Common.LongVector)votee.Clone()
		};
	}

	/// <summary>
	/// voter is written before votee, and unmarshal reads them in the same order. Swapping one side
	/// would exchange the two lists without any error.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		//Parameters process
		os.marshal(voter);
		os.marshal(votee);
			
		return os;
	}
	
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(voter);
		os.unmarshal(votee);
		return os;
	}
}
}
