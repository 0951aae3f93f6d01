/*
 * Defines the numeric vocabulary shared with the web server: WebMessageCode names each request
 * kind and WebReturnCode names each result. Both are plain int enums, so members travel as numbers
 * and only their explicit values matter, not the order they are declared in. Request codes are
 * clustered into numeric blocks by feature, with gaps between blocks, and result codes follow a
 * similar block scheme with 0 meaning success. The two enums reuse the same numbers, such as 201
 * and 404 through 409, so a raw integer only has meaning once it is known which enum it belongs
 * to.
 */
namespace DorreZa.Protocol
{
    
    /// <summary>
    /// Request codes reach 999, well beyond byte range, so this enum keeps the default int backing,
    /// unlike the byte-based enums beside it. Members are spaced in blocks, such as 201 through 209
    /// and 211 through 218, which leaves 210 free. A new code should take an unused number, because
    /// a repeated value would make two members compare equal and the receiver could not tell them
    /// apart.
    /// </summary>
    public enum WebMessageCode
    {
        /// <summary>
        /// None is 0, which is also the value of an unassigned WebMessageCode field, so such a
        /// field reads as None rather than as a real request.
        /// </summary>
        None                        = 0,
        Login                       = 1, 
        GuestLogin                  = 2,
        
        Announcement                = 3,
        Version                     = 4,
        Serverlist                  = 5,
        
        Logingame                   = 6,
        GetRoleid                   = 7,
        CreateRole                  = 8,
        
        Authenticate                = 9,
        GetAllGameServers           = 10,
        
        Register                    = 11,
        GuestUpgrade                = 12,
        
        GetClientVersion            = 13,
        UpgradeUrl                  = 14,
        DeviceInfo                  = 15,
        
        BindChannelId               = 16,
        SystemNotice                = 17,
        SyncGameData                = 18,
        GetUserProps                = 19,
        
        LoginByChannelId            = 20,
        ResourceUrl                 = 21,
        
        Setting                     = 22,
        QueryUserById               = 23,
        GetAccountData              = 24,
        SetNickName                 = 25,
        
        /// <summary>
        /// Getgiftbycard, at 26, closes the low block of account and setup codes; the next block
        /// jumps to 201, so 27 through 200 carry no name.
        /// </summary>
        Getgiftbycard   			= 26,

        /// <summary>
        /// Equipment codes occupy 201 through 209. EquipJinglian and EquipJinglian2 hold separate
        /// numbers, 205 and 206, and never alias each other.
        /// </summary>
        AddEquip    = 201,
    	RmEquip     = 202,
    	GetEquips   = 203,
    	EquipQiangHua = 204,
    	EquipJinglian = 205,
        EquipJinglian2 = 206,
        MakeEquip = 207,        
        OnekeyAddequip = 208,        
        OnekeyEquipqianghua = 209,
        
    	/// <summary>
    	/// Hero codes use 211 through 218, which leaves 219 and 220 free before the team block.
    	/// </summary>
    	GetHeroes	= 211,
        UnlockAvatarLevel = 212,
    	MakeHero	= 213,
    	HeroLevelupItem	= 214,
    	HeroLevelupHero	= 215,
    	HeroJinjie	= 216,
    	HeroJuexing	= 217,
        HeroSkillLevelup = 218,
    	
    	TeamInfo	= 221,
    	JoinTeam	= 222,
    	LeaveTeam	= 223,
        
    	/// <summary>
    	/// Level codes fill 231 through 236, leaving 237 to 240 unnamed before the item block
    	/// starts at 241.
    	/// </summary>
    	GetLevels = 231,
    	SweepLevel = 232,
    	OpenLevel = 233,
    	PassLevel = 234,
        ResetLevel = 235,
    	GetHeroesInfointeam = 236,
        
        GetItems    = 241,
        UseItem     = 242,
        BuyItem     = 243,
        DecomposeItem = 244,

        /// <summary>
        /// Fabao codes 251 to 256 are followed directly by the DFQD codes 257 to 259 in the same
        /// decade, so this stretch has no free number until 260.
        /// </summary>
        AddFabao = 251,
        RmFabao = 252,
        GetFaBaos = 253,
        FabaoQiangHua = 254,
        FabaoJinglian = 255,
        MakeFabao = 256,

        GetDFQDTargets = 257,
        GetDFQDFightlogs = 258,
        DFQDSweepLevel = 259,
        
        /// <summary>
        /// JJC codes take 261 to 266, and three rank queries follow at 267 to 269, leaving 270 as
        /// the only gap before 271.
        /// </summary>
        GetJJCRank = 261,
        GetJJCLastRank = 262,
        GetJJCTargets = 263,
        GetJJCFightlogs = 264,
        GetJJCReward = 265,
        JJCPassLevel = 266,

        GetExpRank          = 267,
        GetBattlePowerRank  = 268,
        GetLevelStarRank    = 269,

        /// <summary>
        /// Every number from 271 through 279 is already taken by VIP, daily, role and server-time
        /// requests, so a new code placed here would collide.
        /// </summary>
        GetVipData = 271,
        VipLevelUp = 272,
        
        DaySign = 273,
        Lianjin = 274,
        LuckyDraw = 275,
        SLuckyDraw = 276,
        GetJifenHero = 277,
        
        Getrole = 278,
        
        GetServerTime = 279,
        
        /// <summary>
        /// Codes 281 to 287 follow, with 280 skipped. GetRewards and GetRewardss are distinct
        /// values, 286 and 287.
        /// </summary>
        FenJieHero = 281,
        FenjieEquip = 282,
        
        RebornHero = 283,
        RebornFabao = 284,
        GetTasks = 285,
        GetRewards = 286,
        GetRewardss = 287,
        
        /// <summary>
        /// Mail codes 291 to 293 are followed by an unnamed stretch up to 309.
        /// </summary>
        GetMails = 291,
        ReadMail = 292,
        DeleteMail = 293,
        
        /// <summary>
        /// Member names mix casing, such as DYT_end_sweep_at_once. Enum.Parse matches names
        /// case-sensitively unless it is told to ignore case, so a string parsed into this enum
        /// must match this exact spelling.
        /// </summary>
        DYT_PassRound = 310,
        DYT_GetRank = 311,
        DYT_Reset = 312,
        DYT_StartSweep = 313,
        DYT_EndSweep = 314,
        DYT_StartCombat = 315,
        DYT_EndCombat = 316,
        DYT_end_sweep_at_once = 317,

        /// <summary>
        /// Store codes 320 to 323 and reward-condition codes 330 and 331 form two short blocks,
        /// each starting on a multiple of ten.
        /// </summary>
        Store_GetStoreGoods     = 320,
        Store_GetGoods          = 321,
        Store_RefreshStoreGoods = 322,
        Store_BuyGood           = 323,
        
        Get_RewardConditions    = 330,
        Read_RewardCondition    = 331,
        
        /// <summary>
        /// Gang codes run without a gap from 350 to 374, 25 values, which makes this the longest
        /// block.
        /// </summary>
        Get_recomm_gang         = 350, // 获取推荐的工会
        CreateGang              = 351, // 创建工会
        Join_gang_req           = 352, // 申请加入工会
        Gang_info               = 353, // 获取工会信息
        Search_gang             = 354, // 搜索工会
        QueryGang               = 355, // 查询工会名是否存在
        Exit_gang               = 356, // 退出工会
        Modify_gang             = 357, // 修改工会
        Get_join_req_log        = 358, // 获取加入工会记录log
        Proc_join_req           = 359, // 处理工会申请
        Change_post             = 360, // 更改职位
        Gang_devote             = 361, // 贡献
        Gang_devote_status      = 362, // 贡献状态
        Get_gang_devote_rewards = 363, // 获取贡献度奖励
        Gang_rank               = 364, // 工会等级
        
        Gang_energy_give        = 365, // 赠送活力值
        Gang_energy_get         = 366, // 领取活力值
        Gang_energy_give_onekey = 367, // 一键赠送活力值
        Gang_energy_get_onekey  = 368, // 一键领取活力值
        
        Gang_log                = 369, // 工会日志
        Set_gang_boss           = 370, // 设置挑战BOSS
        Gang_OpenLevel          = 371, // 开启副本
        Gang_PassLevel          = 372, // 通过副本
        UploadBossDamage        = 373, // 上传公会boss伤害
        GetBossHp               = 374, // 获取公会boss血量

        /// <summary>
        /// Codes 400 to 417 run without a gap across several features. This run includes the
        /// HuoDong codes 404 to 408, which share their numbers with WebReturnCode values 404 to
        /// 408.
        /// </summary>
        HeroNiePan              = 400, // 英雄涅槃
        Niepan_Item             = 401, // 涅槃原材料
        Niepan_item_fenjie      = 402, // 原材料分解
        Niepan_iten_yijianhecheng = 403, // 一键合成涅槃石

        Get_HuoDong_Progress    = 404, // 获取活动进度
        Get_HuoDong_Reward1     = 405, // 领取活动1的奖励
        Get_HuoDong_Reward2     = 406, // 领取活动2的奖励
        Get_HuoDong_Reward3     = 407, // 领取活动3的奖励
        Get_HuoDong_Reward4     = 408, // 领取活动4的奖励
        
        GetUnlock_avatar_level  = 409,
        Xiulian_or_jiesuo       = 410, // 改修炼或者阵容
        Select_avatar           = 411, // 激活英雄
        

        Reborn_avatar           = 412, // 英雄重生
        UnlockModule            = 413, // 解锁模块
        
        GetReset5Data           = 414,
        GetReset22Data          = 415,
        GetResetData            = 416,
        
        GetServerReset          = 417,

        /// <summary>
        /// The xuezhan codes 418 to 423 and the friend codes 424 to 435 continue the same unbroken
        /// run, which ends at 435.
        /// </summary>
        Get_Xuezhan_targets         = 418,
        xuezhan_buy_buff            = 419,
        xuezhan_open_box            = 420,
        xuezhan_sweepLevel          = 421,
        xuezhan_passlevel           = 422,
        xuezhan_openlevel           = 423,
        
        Get_friend_info             = 424, // 获取好友信息
        Recommend_friend            = 425, // 推荐好友
        Friend_ask_for_list         = 426, // 请求好友列表
        Friend_blacklist            = 427, // 请求黑名单
        Friendship_op_add           = 428, // 添加好友
        Friendship_op_del           = 429, // 删除好友
        Blacklist_add               = 430, // 添加黑名单
        Blacklist_del               = 431, // 删除黑名单
        Consumption_op              = 432, // 赠送/领取体力
        Consumption_op_onekey       = 433, // 一键赠送/领取体力
        Friendship_op_agree_request = 434, // 同意好友请求
        Friendship_op_deny_request  = 435, // 拒绝好友请求
        
        /// <summary>
        /// Single codes then jump to 500, and the GM pair uses 600 and 601.
        /// </summary>
        Insert_Guide                = 500,
        
        GMCreateAccount             = 600,
        GMDeleteAccount             = 601,
        
        /// <summary>
        /// The highest block, 990 to 999, skips 998. Test, at 999, is the largest request code.
        /// </summary>
        TestDayReset                = 990,
        TestWeekReset               = 991,
        TestMonthReset              = 992,
        
        TestImportDB                = 993,
        
        TestResetStartTime          = 994,
        
        UpdateChatRedDot            = 995,
        
        CheckHash                   = 996,
        
        ToolAddItem                 = 997,
        Test                        = 999,
    }


    /// <summary>
    /// Result codes mix a general block, 404 through 409, with feature blocks that start near 1,
    /// 21, 101, 201, 301, 501, 601, 701, 801, 901, 1001, 1101, 1201 and 1300. An integer not listed
    /// here still casts to this type without error, and Enum.IsDefined reports false for it.
    /// </summary>
    public enum WebReturnCode
    {
        /// <summary>
        /// OK is 0, which is also default(WebReturnCode), so a result field that was never assigned
        /// reads as success.
        /// </summary>
        OK                          = 0,
        /// <summary>
        /// 404 through 409 form a general block that none of the feature blocks below reuses; 403
        /// and 410 are not members.
        /// </summary>
        URL_ERROR                   = 404,      // 请求的页面不存在
        NORESULT                    = 405,      // 根据条件,无结果
        SYSTEM_ERROR                = 406,      // 系统或内部错误
        ERROR_UNAUTHOR_OR_AUTHOR_TIMEOUT =	407,		// 错误的模块调用操作码或错误的角色身份
        SERVICE_TIMEOUT             = 408,      // 服务执行超时
        ERROR                       = 409,      // 一般性错误 （请使用final_errstr 传回描述字符串供客户端弹出消息提示用）
        

        /// <summary>
        /// Player and account failures between 1 and 16 skip 4 to 7, 14 and 15, so those numbers
        /// have no member name.
        /// </summary>
        PLAYER_CANT_LEVELUP         = 1,        // 玩家不能升级（没达到下一级要求的标志）
        PLAYER_SKILL_CANT_LEVELUP   = 2,		// 技能不能升级
        PLAYER_CANT_WAKEUP          = 3, 		// 玩家不能觉醒
        DB_ERROR                    = 8,        // 数据库错误
        ROLE_NOT_FOUND              = 9,        // 角色不存在
        ACCOUNT_NOT_FOUND           = 10,       // 账户不存在
        ACCOUNT_PASSWORD_NOT_MATCH  = 11,       // 账户密码不匹配
        ACCOUNT_ALREADY_EXISTS      = 12,       // 账户已存在
        ROLE_ALREADY_EXISTS         = 13,       // 角色已存在
        SENSITIVE_WORDS             = 16,       // 含有敏感词汇

        
        /// <summary>
        /// Shortage codes run unbroken from 21 to 31.
        /// </summary>
        NOT_ENOUGH_GOLD             = 21,       // 金币不足
        NOT_ENOUGH_DIAMOND          = 22,       // 钻石不足
        NOT_ENOUGH_POWER            = 23,       // 体力不足
        NOT_ENOUGH_ENERGY           = 24,       // 战氣不足
        NOT_ENOUGH_XT               = 25,       // 学体不足
        NOT_ENOUGH_XH               = 26,       // 学魂不足
        NOT_ENOUGH_DH               = 27,       // 道行不足
        NOT_ENOUGH_XSYP             = 28,       // 血石药瓶不足
        NOT_ENOUGH_XHGX             = 29,       // 心魂贡献不足
        NOT_ENOUGH_XJ               = 30,        // 星阶不足
        NOT_ENOUGH_CWSL             = 31,       // 除魔刷新次数不足

        /// <summary>
        /// Level results use 101 through 105 with no gaps.
        /// </summary>
        LEVEL_LOCKED                = 101,      // 关卡锁定
        LEVEL_NOT_FOUND             = 102,      // 关卡不存在
        LEVEL_NOT_PASSED            = 103,      // 关卡还没通关
        LEVEL_PLAY_COUNT_REACH_LIMIT = 104,     // 关卡挑战次数达到限制
        LEVEL_RESET_COUNT_REACH_LIMIT = 105,    // 关卡重置次数达到限制

        /// <summary>
        /// EQUIP_NOT_FOUND is 201, the same integer as WebMessageCode.AddEquip; only the enum type
        /// tells them apart.
        /// </summary>
        EQUIP_NOT_FOUND             = 201,      // 装备不存在
        EQUIP_QIANGHUA_REACH_LIMIT  = 202,      // 装备强化达到上限
        NOT_ENOUGH_EQUIP_JINGLIAN_ITEM = 203,   // 精练石不足
        NOT_ENOUGH_EQUIP_HECHENG_ITEM  = 204,   // 合成材料不足
        ONE_CLICK_QIGNAHUA_FAILED = 205,
        ONE_CLICK_HUANZHUANG_FAILED = 206,
        EQUIP_JINGLIAN_REACH_LIMIT = 207,
        

        /// <summary>
        /// The partner block starts at 301, skips 306 and 313 to 317, and ends at 323, with equip
        /// and activity results mixed in.
        /// </summary>
        PARTNER_NOT_FOUND           = 301,       // 武侍不存在
        NOT_ENOUGH_FABAO_FRAG       = 302,      // 法宝碎片不足
        NOT_ENOUGH_EXP_BOTTLE_FOR_PARTNER_UPGRADE = 303,  // 经验瓶不足
        NOT_ENOUGH_EXP_BOTTLE_FOR_PARTNER_JINJIE  = 304,  // 经验瓶不足
        NOT_ENOUGH_EXP_BOTTLE_FOR_PARTNER_JUEXING = 305,  // 经验瓶不足


        SKILL_UPGRADE_CONSUMPTION_CONFIG_ERROR = 307,     // 技能升级消耗配置错误
        NOT_ENOUGH_SKILL_UPGRADE_CONSUMPTION   = 308,     // 技能升级消耗不足
        SKILL_ORDER_ERROR                      = 309,     // 技能升级次序错误

        PARTNER_JINJIE_REACH_LIMIT = 310,       // 武侍进阶次数达到上限
        NOT_ENOUGH_PARTNER_COUNT_FOR_JINJIE = 311,  // 武侍数目达不到要求
        SKILL_UPGRADE_REACH_LIMIT           = 312,  // 技能升级达到上限            
        ALL_EQUIPS_MAXQIANGHUALEVEL         = 318, 
        XIANSHI_HUODONG_FINISH              = 319, 
        XIANSHI_TASK_FINISH                 = 320, 
        NO_MAKE_EQUIP                       = 323,

        /// <summary>
        /// Fabao results run unbroken from 501 to 512, and this run includes the DFQD target
        /// failure at 507.
        /// </summary>
        FABAO_NOT_FOUND                 = 501,      // 法宝不存在
        FABAO_JINGLIAN_LEVEL_REACH_LIMIT = 502,     // 法宝精炼达到上限
        NOT_ENOUGH_FABAO_JINGLIAN_ITEM = 503,       // 精炼石不足
        FABAO_FRAG_NOT_FOUND                = 504,  // 法宝碎片不存在
        FABAO_CANT_BE_JINGLIAN              = 505,   // 法宝不可以被精炼
        FABAO_CANT_BE_QIANGHUA              = 506,  // 法宝不可以被强化
        CANT_FIND_TARGET_FOR_DFQD           = 507,  // 灭魔无对手，扩充对手列表
        FABAO_QIANGHUA_LEVEL_REACH_LIMIT    = 508,  // 法宝强化等级达到上限
        NOT_ENOUGH_EXP_FOR_FABAO_QIANGHUA   = 509,  // 法宝强化经验不足
        NOT_ENOUGH_ADDFABAO                 = 510,    // 添加碎片数量不够
        SELECT_MAXFABAO                     = 511,          // 增加碎片数量超过最大碎片数量
        NOT_ENOUGH_JUXIANLING               = 512,          // 聚仙令不足

        /// <summary>
        /// Results 601 to 605 cover admire and JJC failures; 601 matches the number of
        /// WebMessageCode.GMDeleteAccount.
        /// </summary>
        ROLE_NOT_FOUND_FOR_ADMIRE = 601,    // 被鼓舞的玩家不存在
        BATTLE_TYPE_ERROR       = 602,      // 战斗类型不正确
        CANT_FIND_TARGET_FOR_JJC = 603,     // 为玩家寻找对手失败
        NOT_ENOUGH_ADMIRE_COUNT = 604,      // 玩家鼓舞次数不足
        NOT_ENOUGH_PLAY_COUNT_FOR_JJC = 605,// 玩家竞技次数不足
        
        LIANHUA_ERROR = 701,                //炼化错误
        
        /// <summary>
        /// DYT results run from 801 to 809 with no gaps.
        /// </summary>
        DYT_ERROR                   = 801,          //大亘塔错误        
        DYT_SWEEP_ERROR_TIME_NOT_MATCH = 802,       //扫荡该层间隔不足时间
        NOT_ENOUGH_PLAY_COUNT_FOR_DYT = 803,        //玩家经验副本次数不足
        NOT_ENOUGH_RESET_COUNT_FOR_DYT = 804,       //玩家经验副本重置次数不足
        ROUND_COUNT_NOT_MATCH = 805,                // 通关人数统计不匹配
        NOT_IN_SWEEPING = 806,                      // 没有扫荡中
        ALREADY_IN_SWEEPING = 807,                  // 已经扫荡中
        ALREADY_GO_TO_THE_TOP = 808,                // 已经打到最高层了
        WHAT = 809,         
        
        /// <summary>
        /// VIP and daily results use 901 to 905; the next results resume at 1001 for items and at
        /// 1101 for mail.
        /// </summary>
        VIP_NOT_FOUND               = 901, 		// vip配置不存在
        LIANJING_REACH_LIMIT        = 902,        // 炼境次数达到上限
        NOT_ENOUGH_LIANJING_DIAMOND = 903,        // 炼境钻石不足
        ALREADY_SIGN                = 904,        // 已经签过到了
        NOT_ENOUGH_JIFEN            = 905,        // 积分不足
        
        ITEM_NOT_FOUND                               = 1001,        // 物品不存在
        NOT_ENOUGH_ITEM                              = 1002,        // 物品不足
        
        MAIL_NOT_FOUND                               = 1101,        // 邮件不存在
        MAIL_ALREADY_READ                            = 1102,        // 邮件已读
        
        NOT_ENOUGH_STORE_REFRESH_COUNT               = 1201,        // 商店刷新次数不足
        NOT_ENOUGH_STORE_REFRESH_STONE               = 1202,        // 商店刷新道具不足
        NO_GOODS                                     = 1203,        // 商店中已经没有了
        NOT_ENOUGH_XIANGOU_COUNT                     = 1204,        // 限购次数不足
        STORE_NOT_FOUND                              = 1205,        // 商店不存在
        GOOD_NOT_FOUND                               = 1206,        // 商品不存在
        OPEN_REQIREMENT_NOT_MATCH                    = 1207,        // 解锁条件不满足
        XIANGOU_REQUIREMENT_NOT_MATCH                = 1208,        // 限购条件不满足
        GOOD_NOT_IN_STORE                            = 1209,        // 商品不属于这家商店
        STORE_CANT_OPEN                              = 1210,        // 商店不能打开
        
        
        /// <summary>
        /// Requirement mismatches start at 1300, whereas the store block before them starts at
        /// 1201.
        /// </summary>
        PARTNER_LEVEL_NOT_MATCH                      = 1300,        // 武侍等级不匹配
        PLAYER_LEVEL_NOT_MATCH                       = 1301,        // 玩家等级不匹配
        VIP_LEVEL_NOT_MATCH                          = 1302,        // vip等级不匹配
        DYT_RECORD_NOT_MATCH                         = 1303,        // 大亘塔记录不匹配
        GONGHUI_LEVEL_NOT_MATCH                      = 1304,        // 工会等级不匹配
        
     	/// <summary>
     	/// RTN_END holds 1000, which falls between 905 and ITEM_NOT_FOUND at 1001 even though it is
     	/// declared last. Enum values come from their explicit assignments, so declaration order
     	/// says nothing about numeric order.
     	/// </summary>
     	RTN_END			                             = 1000
    }
}
