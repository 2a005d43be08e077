/*
 * Holds the player's persistent progress (coins, stars, upgrade levels, office level, hired
 * employees, unlocked girls) in Easy Save keys and mirrors it into public fields for other scripts
 * to read. Awake writes a default for any missing key, loads the values, and derives per-level
 * enemy stats and upgrade prices from the current scene index. The upgrade, reward, spend, office
 * and hire methods each re-read the stored balance, change it, save it back, and then report the
 * action to AnalyzeManager. Every analytics call sits in an empty try/catch, so any exception it
 * throws is swallowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Attributes : MonoBehaviour
{
    public int currentLevel;      //-current level
    /// <summary>
    /// Filled in Awake with a fixed array of chat lines.
    /// </summary>
    public string[] ChatContent;
    /// <summary>
    /// Indices of unlocked girls, loaded from and saved to the "UnlockedGirlList" key in BuyGirl.
    /// </summary>
    public List<int> UnlockedGirlList;

    //玩家基本属性
    public float PlayerHP;
    private float PlayerHPDefault = 100;
    public int PlayerHPLevel;
    public float EnemyHP;
    private float EnemyHPDefault = 50;
    public float S_Battle_EnemyHP;
    public float BossHP;
    private float BossHPDefault = 150;
    /// <summary>
    /// Damage is kept as a negative number: the default is -15, and each upgrade subtracts 5.
    /// </summary>
    public int PlayerBombDamage;
    private int PlayerBombDamageDefault = -15;
    public int PlayerBombLevel;
    public int EnemyBombDamage;
    private int EnemyBombDamageDefault = -15;
    public int PlayerMoveSpeed;   //- Player Walk Speed

    //玩家升级消费
    public int HPUpgradeCost;     //- Player HP Upgrade
    public int DmgUpgradeCost;    //- Player Bomb Damage Upgrade
    public int ExtraCoinUpgradeCost; //- Player Extra Coin Upgrade

    //UI信息
    public int Coin;
    public int RewardCoin;
    public int RewardStarCoin;
    private int CoinDefault = 200;
    private int StarCoinDefault = 3;
    public int ExtraCoin;
    public int ExtraCoinLevel;
    public int OfficeLevel;
    /// <summary>
    /// One character per employee slot, "0" or "1", stored under "HireEmployees"; OnHire flips one
    /// slot to "1".
    /// </summary>
    public string hireEmployees;

    public int StarCoin;               // - Total Star Coin
    public int OfficeUpdateStarCost;  //-Office Update Star Cost

    public GameObject[] OfficeBuildings; // -Legacy Offices
    public int OfficeBuildingMakeingCoinPerSecond;

    /// <summary>
    /// Scratch reference reused by Awake's activation loops and by OfficeUpdate's camera callback.
    /// </summary>
    GameObject currentActivateOfficeBuilding;

    /// <summary>
    /// Read from the "EnterOfficeScene" key; only a value of 1 makes Awake set up the office
    /// buildings.
    /// </summary>
    private int isEnterOfficeScene;

    //name
    public string PlayerName;
    /// <summary>
    /// Filled in Awake with a fixed array of enemy display names.
    /// </summary>
    public string[] EnemyNameList;
    public int isPlayerSetName;
    public bool isSetName;

    public GameObject girl_change_manager;
    public CoinGenerateConfig coinGenerateConfig;

    GameObject girlsList;
    public GameObject LevelConfig;
    public GameObject gameManager;

    public int GirlIndex;

    /// <summary>
    /// Defaults are saved before anything is loaded, so later ES3.Load calls made without a default
    /// value (such as "OfficeLevel") find their key.
    /// </summary>
    void Awake()
    {
        girl_change_manager = GameObject.Find("_OL_Girl_Change_Manager");
        girlsList = GameObject.Find("Girl_Model_List");
        gameManager = GameObject.Find("GameManager");

        //增加现有聊天词库
        ChatContent = new string[] { "这锅我不背！", "都是你的错！", "不是我干的！", "从来没听过！", "我不记得了…", "还有这种事？", "从来没听过。", "这事不归我！", "不是你做的？", "难道不是你？", "真的冤枉啊！", "还有天理吗？", "还有王法吗？", "我懒得解释。", "有苦说不出…", "我太委屈了…", "要我咋解释？", "你不要乱说！","别得寸进尺！","别欺人太甚！","宝宝心里苦…","你有证据么？","我太难受了！","你有完没完","你好自为之","你不讲武德","不能搞偷袭", "不要搞复仇","你不懂规矩","要以和为贵" };
        EnemyNameList = new string[] { "我最牛", "让你一只手", "天下第一", "从没输过", "独孤求败", "输了喊爹", "从没怂过", "你强你先来", "哎呀妈呀", "俺滴神呀", "就是倔强", "撩汉大牛", "帅的一比", "安静的人", "农夫三拳", "也取你狗命", "含笑九拳", "耐我如何", "人间冷暖", "你要我怎样", "别太善良", "Evina.纯洁","Years.加肥","Azure","Noone.","Insana安","无情Less","Only你","初晴Ring","liu年si水","","泛黄的情书","拔刀为nǐ战","低沈的華麗","红酒〃琴殇","刀下论成败","浮生醉清风","玍銹的英雄","OO種·LiKE","剑歌踏天下","沐浴〃樱花","↘清醒依旧","切尸红魔","奢魂奇-","沐偶亽°","俄罗方Kuai","☆刀霸※离伤","芝士力量ら","冰泪紫茉","患得患失","久戦帝王","雨巷°","追风★樵客","森林有鹿","洒沾伊缕わ","果宝特攻°","爱慕的尐囡","半島舊夢℅","當妳的杀手","轮獄道","香烟吥离手","〤冷瞳","烟花巷陌ヾ","大雪满弖刀","纷舞〃妖姬","Thenecro","悸末の 残花","深夏夜未眠","谢谢nǐ的爱","┢┦aΡpy√","少囡带炸弹","好莱污影帝","征服与占有","深度袭击","定军乾坤","走散在风中","梦醉为红颜","漫天蒲公英","彼岸星光ぐ","小仙囡□","孤刃野爹","剧烈失控","梦落轻寻","倾城花音","浅淡时光〆","梦之★情缘","ー座城池つ","狂饮风中血","小三狠难做","天涯嘯西風","欲劫无渡","全能仙囡","思想在裸奔","ー把江湖刀","封刀令","发条怪~ぐ","玩家L-","耳边情话","⌒落花飞絮","獄門ヾ戰","挥剑战天地","ゝ九夜°","画眉如黛〃","云末清廊","符咒devil","剑指天下","御剑遠行客","恶魔`造梦者","落絮染轻愁","∫逝水无痕∫","踏为尘メ","ら樱雪之城","梦お肆意い","大魔王丶卍","拢一蓑烟雨","恍如夢境","十三姨ら","∫浪客之道","白衣影眠梦","慕以枫ゞ","仴茪〃淒媄","Σ虚儗治療師`","若是未习惯","源裂妹","╭君孑╮剑","仙聚王者贵族","nǐwǒ的天空","软妹粉红枪","森里伊人","笑颜百景","冷風如刀","Janice王者","当了一世王","斗魂如焚","兲使〃雪","ポ嫙嵂","非神勿妖","ヤ瞳殇ゞ","狐狸想成精","萬物不相爭","╭ァ残い","虎霸三界","指名的幸福丶","Re＿Star·彅","樱桃☆小丸子","青烟离歌","ぐ温柔行凶者","空大萌妹","北①丿战魂","狂迷Silence◆","顛峰战犯","轻熟杀无赦","背叛者の眼睛","撒旦的表妹","兔牙战士","\uE781笑容囡王·","夏的綠色","虫児灰(⊙o⊙)","斯人独憔悴","雨润静荷","Top丶彪悍丿","一抹丶溫柔香゜","羽逸之光","阝上辈孑灬Team","爷丶出口成脏","ぐ一射一个准兒","ジ花香醉人う","青竹暖回阳","貌似ヽ心已伤","山涧晴岚","执笔写离殇","握刀稳情场","成熟性猎杀","弹弹堂","七颜初夏","醉酒夢紅顏","时光恰如","俄只茬呼nǐ℡","剑拭锋芒","嫒→茬啭裑","倾城的美丽","浅夏淡忆","恣意踏江山","烈性枭雄","退役小学生","风清淡雅","吾心给谁人","染指ぃ華","威龙丶断魂","孤亡灵の梦","光环刀客","雨巷","暖南绿倾i","謫仙","ㄟ`保护wǒ","轮獄道","眉蹙秋波","さ飄洳ご夏婲","悠然若雪","听腻了谎话","患得患失的劫","Drag∷Racing","爷有爷的范","╰つ倾倾城","满山星光垂","顾北清歌寒","光辉终结","旧城孤影ぃ","醒掌铩人权","〆〃轩小陌","战场将军さ","风过了无痕","一骑当十千","一抹浅念丶","刀尖萝莉!","素笺淡墨","niny〃柒","帝王抚佳人","杀戮浪者","柠檬の妹纸","全网最萌","緈鍢的承诺","刀戟声无边","无心殇℡","森屿友人","卑微的小丑〃","花の物语","坦克之怒","隻恋ミ生杀","少囡游戏↙","帝王不怀旧","半暮未凉","随梦而飞","星辰美景","上分大魔王","恶魔囡狱长","魔神Z*◢","柚夏","οo潴窩窩ゞ","南蔷北薇","尸骨磨成刀","訫@慯透嘞","清風挽離人","柠檬没wǒ萌","倾城一笑","染指徒留","樱花葬礼","冰川英雄","恶魔造梦者","單刀血杀","捅万刀","征战┈妖精","单纯的孩纸","战前黎明","帅到被人砍","盖世英雄","長槍戰八方","灵魂检察官","廾丨Wudi灬","提刀战情场","·turbine","丨珠峰丨","夏沫の浅散","官方爸爸","今生共相伴","圣诞节奏~","噬梦罪犯","nǐ可爱","冷眼观世界","热情喂狂风","猫溺怀歌者","完美国际","╅幸福の兎","〥為nǐ流乾","深蓝梦境°","梦中旧人","千城墨白","傲世万物","王者＊杀起","坑神一号","二次呼吸℡","隐退的王","努力↗幸福","九级浪~","醉迹满青衫","緈鍢de承諾","天使的诱惑","ψ`战意如潮","很酷的殺手","小熊给wǒ","星星滴蓝天","走在冷风中","d调〃樱花╰つ","ㄣ乀赌神","高级教官","执念那座城","纯情小污婆","眼眸深似海","wǒ们都有错","狂影秋风","┊夏雨潇潇┊","′芈妖℡","海岛奇兵","不成魔`Ψ","ㄣ一缕阳光","寒颜冷若霜","倾城光","撸鹿七连杀","不好混啊！","逼′vip°","战场英雄袍","混沌与秩序","尐囡杀人魔","一把行者刀","小小帝国","港逼镶金钻","╭草编の","藏剑七杀","三千妖杀","人生佛魔见","殘蒛の涙","黄花大小伙","旧颜浅时光","≮々夛遹々≯","甜心小蜜糖","自在仙","今听雨×","敷衍已成伤","￡语絮↘滨","可遇不可求","执刀野浪囡","狂☆神","鸳鸯戏氺","花醉染瞳","寂寞的烟圈","夏有森光","狩獵少囡","毁坏世界","神鬼未生","波克斗地主","独霸怡荭院","吃人肉嘛","獵杀浪人","盾破⌒千軍","离别相思苦","〆天荒地老","底特律间谍","仗剑放光芒","無極卍盜","微凉的夏ゝ","呐殇太刺眼","柚绿时光!","丶棒棒糖","南薇","巴黎小夜曲","nǐ画wǒ猜","北斗星","一生守護°","迷乱花海","千娇百媚↗Ψ","霸气nán爵","致命ID","狂野夜晚","夜梦萧寒","白衬杉格子","★蝶舞╮","`╲βαbゾ&","电竞书生","°黑山老妖","FlappyBird","￡殘殺者","也许ai！","浮生醉清风","う审核官","几近狂妄","清醒睡づ","▼魔方小南","Δ扛刀萝莉","英雄的欲望","君王","稳場枪手·●","夺掵書珄╄","独奏奈何桥","⑤彩環","静若繁花","☆天使","雨の儿","懶懶旳訫情","依旧潇洒","路尽隐香","夜雨飘雪","小迷妹づ","窝仔〃","天亮说晚安","剑舞天涯","仟嗗℅`","浅蓝铯爱","雷射战机","ぃ大雪满","小菂噯","南风吹北巷","剑起苍穹","望断江南岸","wǒ亦王者","ご夕阳★鬼","醉清风丶","握不住的沙","坏坏惹人爱","浅场≠呐","Roar&咆哮","咒语┆ko-","浪荡王者","未成★面包","浪漫的杀手","浪漫☆樱花","い星づ鈅い","斗龙战士","绿蕊★紫蓝","神逼摇妹er","暗然╪魂","萝莉の梦","仙囡不成魔","殺敵立", "愁梦相伴","叫烏鸦的少","笑傲江湖ol"};
        //Attribute Default Value
        Debug.Log(ES3.KeyExists("PlayerHP"));

        if (ES3.KeyExists("PlayerHP") == false)
        {
            ES3.Save("PlayerHP", PlayerHPDefault);
        }

        if (ES3.KeyExists("PlayerBombDamage") == false)
        {
            ES3.Save("PlayerBombDamage", PlayerBombDamageDefault);
        }

        if (ES3.KeyExists("PlayerHPLevel") == false)
        {      
            ES3.Save("PlayerHPLevel", 0);
        }

        if (ES3.KeyExists("PlayerBombLevel") == false)
        {
            
            ES3.Save("PlayerBombLevel", 0);
        }

        if (ES3.KeyExists("Coin") == false)
        {
            ES3.Save("Coin", CoinDefault);
        }
        if (ES3.KeyExists("StarCoin") == false)
        {
            ES3.Save("StarCoin", StarCoinDefault);
        }
        if (ES3.KeyExists("OfficeLevel") == false)
        {
            ES3.Save("OfficeLevel", 0);
        }
        if (ES3.KeyExists("GirlIndex") == false)
        {
            ES3.Save("GirlIndex", 0);
        }
        if (ES3.KeyExists("ExtraCoinLevel") == false)
        {   
            ES3.Save("ExtraCoinLevel", 0);
        }

        // Loaded here for every scene; the office branch below loads it again and pads it.
        if (ES3.KeyExists("HireEmployees"))
        {
            hireEmployees = ES3.Load<string>("HireEmployees");
        }



        //Reset Player Ability From Easy Save File
        PlayerHP = ES3.Load<float>("PlayerHP", PlayerHPDefault);
        PlayerHPLevel = ES3.Load<int>("PlayerHPLevel", 0);

        PlayerBombDamage = ES3.Load<int>("PlayerBombDamage", PlayerBombDamageDefault);
        PlayerBombLevel = ES3.Load<int>("PlayerBombLevel", 0);

        ExtraCoinLevel = ES3.Load<int>("ExtraCoinLevel", 0);

        Coin = ES3.Load<int>("Coin", CoinDefault);

        GirlIndex = ES3.Load<int>("GirlIndex", GirlIndex);
        // No default is passed; the key was written above if it was missing.
        OfficeLevel = ES3.Load<int>("OfficeLevel");
        StarCoin = ES3.Load<int>("StarCoin", StarCoinDefault);
        // Star cost grows by 3 per office level; at OfficeLevel 2 it is (2 + 1) * 3 = 9.
        OfficeUpdateStarCost = (OfficeLevel + 1) * 3;

        // The playable level is the loaded scene's build index minus 2; for example, scene index 3
        // gives level 1.
        currentLevel = Application.loadedLevel - 2;

        // At level 1, EnemyHP = 62, S_Battle_EnemyHP = 100 and BossHP = 168.
        EnemyHP = currentLevel * 12 + EnemyHPDefault;
        S_Battle_EnemyHP = currentLevel * 50 + EnemyHPDefault;
        BossHP = currentLevel * 18 + BossHPDefault;

        // Each upgrade costs 100 more per level already bought; HP level 2 costs 300. The Add
        // methods add 100 after each purchase, which keeps the same formula.
        HPUpgradeCost = 100 + 100 * PlayerHPLevel;
        DmgUpgradeCost = 100 + 100 * PlayerBombLevel;
        ExtraCoinUpgradeCost = 100 + 100 * ExtraCoinLevel;

        ExtraCoin = 25 * ExtraCoinLevel;

        // -currentLevel / 2 is integer division, truncated toward zero before Round; at level 5 it
        // gives -2, so -2 * 3 + -15 = -21.
        EnemyBombDamage = (int)Mathf.Round(-currentLevel / 2) * 3 + EnemyBombDamageDefault;

        isEnterOfficeScene = ES3.Load<int>("EnterOfficeScene", 0);
        // All buildings are hidden first, then indices 0 through OfficeLevel are shown, so
        // OfficeLevel must stay below OfficeBuildings.Length.
        if (isEnterOfficeScene == 1)
        {
            for (int i = 0; i < OfficeBuildings.Length; i++)
            {
                currentActivateOfficeBuilding = OfficeBuildings[i];
                currentActivateOfficeBuilding.SetActive(false);
            }
            for (int j = 0; j < OfficeLevel + 1; j++)
            {       
                currentActivateOfficeBuilding = OfficeBuildings[j];
                currentActivateOfficeBuilding.SetActive(true);
            }

            //hireEmployees
            if (ES3.KeyExists("HireEmployees"))
            {
                hireEmployees = ES3.Load<string>("HireEmployees");
            }
            else
            {
                hireEmployees = "";
            }

            // A missing or empty slot string becomes maxLevel zeros, so every slot index used by
            // OnHire exists.
            if (string.IsNullOrEmpty(hireEmployees))
            {
                for (int i = 0; i < OfficeManager.inst.coinGenerateSys.config.maxLevel; i++)
                {
                    hireEmployees += "0";
                }
            }

            ES3.Save("HireEmployees", hireEmployees);

            Debug.Log("hireEmployees = " + hireEmployees);
        }
    }

    void Start()
    {
        RewardStarCoin = 3;
    }

    /// <summary>
    /// Reads the stored coin balance, then writes HP + 30 and level + 1 and reloads them into the
    /// fields before charging. The click event is reported whether or not the player could afford
    /// it.
    /// </summary>
    public void PlayerHPAdd()
    {
        Coin = ES3.Load<int>("Coin");
        if (Coin>= HPUpgradeCost)
        {
            ES3.Save("PlayerHP", PlayerHP + 30);
            ES3.Save("PlayerHPLevel", PlayerHPLevel + 1);

            PlayerHP = ES3.Load<float>("PlayerHP");
            PlayerHPLevel = ES3.Load<int>("PlayerHPLevel");

            SpendCoin(HPUpgradeCost,SpendReason.UpgradeHP);
            try{AnalyzeManager.inst.OnEvent("HPAdd");}catch(Exception e){}           
            HPUpgradeCost = HPUpgradeCost + 100;
        }
        try { AnalyzeManager.inst.OnBtnClicked("HPAdd"); } catch (Exception e) { }
    }
    /// <summary>
    /// Same pattern as PlayerHPAdd: damage drops by 5, becoming more negative, and the level rises
    /// by 1.
    /// </summary>
    public void PlayerBombDamageAdd()
    {
        Coin = ES3.Load<int>("Coin", Coin);    
        if (Coin >= DmgUpgradeCost)
        {
            ES3.Save("PlayerBombDamage", PlayerBombDamage - 5);
            ES3.Save("PlayerBombLevel", PlayerBombLevel + 1);        

            PlayerBombDamage = ES3.Load<int>("PlayerBombDamage");
            PlayerBombLevel = ES3.Load<int>("PlayerBombLevel");

            SpendCoin(DmgUpgradeCost,SpendReason.UpgradeDamage);
            try { AnalyzeManager.inst.OnEvent("BombDamageAdd"); } catch (Exception e) { }
            DmgUpgradeCost = DmgUpgradeCost + 100;
        }
        try { AnalyzeManager.inst.OnBtnClicked("BombDamageAdd"); } catch (Exception e) { }
    }

    /// <summary>
    /// ExtraCoin is recomputed as 25 per level, so level 2 adds 50 coins to each Reward.
    /// </summary>
    public void ExtraCoinAdd()
    {
        Coin = ES3.Load<int>("Coin", Coin);

        if (Coin >= ExtraCoinUpgradeCost)
        {
            ES3.Save("ExtraCoinLevel", ExtraCoinLevel + 1);

            ExtraCoinLevel = ES3.Load<int>("ExtraCoinLevel");

            SpendCoin(ExtraCoinUpgradeCost, SpendReason.UpgradeExtraCoin);
            try { AnalyzeManager.inst.OnEvent("ExtraCoinAdd"); } catch (Exception e) { }
            ExtraCoin = 25 * ExtraCoinLevel;

            ExtraCoinUpgradeCost = ExtraCoinUpgradeCost + 100;
        }
        try { AnalyzeManager.inst.OnBtnClicked("ExtraCoinAdd"); } catch (Exception e) { }
    }

    /// <summary>
    /// The stage reward is ExtraCoin + currentLevel * 10 + 100; with ExtraCoin 50 at level 3 that
    /// is 180 coins.
    /// </summary>
    public void Reward()
    {
        RewardCoin = (ExtraCoin + currentLevel * 10 + 100);

        Debug.Log("RewardCoin=" + RewardCoin);
        Debug.Log("ExtraCoin=" + ExtraCoin);
        Debug.Log("currentLevel=" + currentLevel);

        AddCoin(RewardCoin,RewardReason.PassStage);
    }
    /// <summary>
    /// Triples the Reward formula; the same example gives 540.
    /// </summary>
    public void Three_Reward_Coin()
    {
        RewardCoin = (ExtraCoin + currentLevel * 10 + 100)*3;

        Debug.Log("3XRewardCoin=" + RewardCoin);
        Debug.Log("ExtraCoin=" + ExtraCoin);
        Debug.Log("currentLevel=" + currentLevel);

        AddCoin(RewardCoin, RewardReason.PassStage);
    }
    public void StarCoinReward()
    {
        AddStar(RewardStarCoin, RewardReason.PassStage);        
    }
    public void RefreshCoin()
    {
        Coin = ES3.Load<int>("Coin");
    }
    public void RefreshStar()
    {
        StarCoin = ES3.Load<int>("StarCoin");
    }
    /// <summary>
    /// With isRefreshUi false only the stored value changes, and the Coin field keeps its old
    /// value. The debug log prints the field either way.
    /// </summary>
    public void AddCoin(int num,RewardReason reason,bool isRefreshUi=true)
    {
        if (isRefreshUi)
        {
            Coin = ES3.Load<int>("Coin");
            Coin += num;
            ES3.Save("Coin", Coin);
        }
        else{
            ES3.Save("Coin", ES3.Load<int>("Coin") + num);
        }
        try { AnalyzeManager.inst.OnReward(num, reason,"Coin"); } catch (Exception e) { }
        Debug.Log("Rewardcoin = " + Coin);
    }
    /// <summary>
    /// Nothing stops the balance from going below zero; the callers check affordability before
    /// calling.
    /// </summary>
    public void SpendCoin(int num,SpendReason reason)
    {
        Coin = ES3.Load<int>("Coin");
        Coin -= num;
        ES3.Save("Coin", Coin);
        try { AnalyzeManager.inst.OnSpend(num, reason, "Coin"); } catch (Exception e) { }
    }
    /// <summary>
    /// Works like AddCoin, but for the "StarCoin" key and the StarCoin field.
    /// </summary>
    public void AddStar(int num,RewardReason reason, bool isRefreshUi = true)
    {
        if (isRefreshUi)
        {
            StarCoin = ES3.Load<int>("StarCoin");
            StarCoin += num;
            ES3.Save("StarCoin", StarCoin);
        }
        else
        {
            ES3.Save("StarCoin", ES3.Load<int>("StarCoin") + num);
        }
        try { AnalyzeManager.inst.OnReward(num, reason, "Star"); } catch (Exception e) { }
    }
    public void SpendStar(int num, SpendReason reason)
    {
        StarCoin = ES3.Load<int>("StarCoin");
        StarCoin -= num;
        ES3.Save("StarCoin", StarCoin);
        try { AnalyzeManager.inst.OnSpend(num, reason, "Star"); } catch (Exception e) { }
    }
    //升级办公楼
    public void OfficeUpdate()
    {
        // The check uses the cached StarCoin field, not a fresh load from the save.
        if (StarCoin >= OfficeUpdateStarCost)
        {
            //设置上限等级
            if (OfficeLevel + 1 >= OfficeBuildings.Length)
            {
                OfficeLevel = OfficeBuildings.Length - 1;
                Debug.LogWarning("Full Level");            
            }
            else
            {
                ES3.Save("OfficeLevel", OfficeLevel + 1);
                OfficeLevel = ES3.Load<int>("OfficeLevel");
                SpendStar(OfficeUpdateStarCost,SpendReason.UpgradeOffice);
                // Adding 3 keeps the cost equal to (OfficeLevel + 1) * 3 after the new level.
                OfficeUpdateStarCost = OfficeUpdateStarCost + 3;

                currentActivateOfficeBuilding = OfficeBuildings[OfficeLevel];

                // The camera moves to the office first; the new building, its hire button and the
                // build effect appear only in the completion callback. The index passed to
                // OfficeManager is OfficeLevel - 1.
                CameraTouchController.inst.MoveToObj(OfficeManager.inst.GetOffice(OfficeLevel-1), Vector3.back * (2 + 5 * CameraTouchController.inst.GetViewScale()), () => {      
                    currentActivateOfficeBuilding.SetActive(true);
                    OfficeManager.inst.GetHireBtn(OfficeLevel - 1).gameObject.SetActive(true);
                    VfxManager.inst.PlayBuildVfx(OfficeManager.inst.GetOffice(OfficeLevel - 1));
                });
                try { AnalyzeManager.inst.OnEvent("OfficeUpgrade"); } catch (Exception e) { }
            }

            Debug.Log("OfficeLevel" + OfficeLevel);
            Debug.Log("StarCoin" + StarCoin);
            Debug.Log("OfficeUpdateStarCost" + OfficeUpdateStarCost);
        }
        else
        {
            Debug.LogWarning(StarCoin + " StarCoin不足" + OfficeUpdateStarCost);
        }
        try { AnalyzeManager.inst.OnBtnClicked("OfficeUpgrade"); } catch (Exception e) { }
    }
    /// <summary>
    /// Returns true if the hire was paid for and recorded. The index must lie inside the slot
    /// string, or Remove throws.
    /// </summary>
    public bool OnHire(int index)
    {
        if (ES3.KeyExists("HireEmployees"))
        {
            hireEmployees = ES3.Load<string>("HireEmployees");
        }
        else
        {
            hireEmployees = "";
        }

        if (string.IsNullOrEmpty(hireEmployees))
        {
            for (int i = 0; i < OfficeManager.inst.coinGenerateSys.config.maxLevel; i++)
            {
                hireEmployees += "0";
            }
        }
        //计算应消费的硬币
        var hired = hireEmployees.Replace("0", "").Length;
        var price = (hired + 1) * OfficeManager.inst.coinGenerateSys.config.baseHirePrice;

        // Compares against the cached Coin field rather than reloading it; SpendCoin then reloads
        // the stored balance before subtracting.
        if (Coin>=price)
        {
            SpendCoin(price, SpendReason.HireEmployee);
            hireEmployees = hireEmployees.Remove(index,1);
            hireEmployees = hireEmployees.Insert(index, "1");

            ES3.Save("HireEmployees", hireEmployees);

            OfficeManager.inst.AddEmployee(index);
            // Only the first hire stores a coin-collection timestamp, as a Windows file-time
            // string that HasEarnedCoinsToGet parses.
            if (hired == 0)
            {
                ES3.Save("LastGetCoinTime"+index,DateTime.Now.ToFileTime().ToString());
            }
            try { AnalyzeManager.inst.OnEvent("HireEmployee"); } catch (Exception e) { }
            return true;
        }

        Debug.LogWarning(Coin + " Coin" + price);
        return false;
    }

    /// <summary>
    /// Saves and reloads the name. isPlayerSetName is written back with whatever value it already
    /// has.
    /// </summary>
    public void PlayerNameSet(string str)
    {
        ES3.Save("PlayerName", str);
        PlayerName = ES3.Load("PlayerName", PlayerName);

        Debug.Log(PlayerName);
        ES3.Save("isPlayerSetName", isPlayerSetName);
        isPlayerSetName = ES3.Load("isPlayerSetName", isPlayerSetName);
    }

    /// <summary>
    /// Saves GirlIndex, then unlocks that girl if she is not in the list yet: it swaps in her model
    /// under Girl_Model_List, enables her skill and shows the dance button. No coins are spent
    /// here.
    /// </summary>
    public void BuyGirl()
    {
        ES3.Save("GirlIndex", GirlIndex);
        GirlIndex = ES3.Load<int>("GirlIndex");
        UnlockedGirlList = ES3.Load<List<int>>("UnlockedGirlList", UnlockedGirlList);


        if (UnlockedGirlList.Contains(GirlIndex) == false)
        {
            girl_change_manager.GetComponent<GirlReset>().girlHeadIcons[GirlIndex].GetComponent<Image>().color = Color.white;
            Destroy(girl_change_manager.GetComponent<GirlReset>().currentGirl);
            Instantiate(girl_change_manager.GetComponent<GirlReset>().effect_Girl_Unlcok, new Vector3(0, 0.1f, 0.5f), transform.rotation);
            GameObject newGirl = girl_change_manager.GetComponent<GirlReset>().girlModels[GirlIndex];
            girl_change_manager.GetComponent<GirlReset>().currentGirl = Instantiate(newGirl, transform.position, transform.rotation);
            girl_change_manager.GetComponent<GirlReset>().currentGirl.transform.SetParent(girlsList.transform);

            girl_change_manager.GetComponent<GirlReset>().lockedGirlSkills[GirlIndex].SetActive(false);

            girl_change_manager.GetComponent<GirlReset>().girlSkills[GirlIndex].SetActive(true);
            girl_change_manager.GetComponent<GirlReset>().skill = girl_change_manager.GetComponent<GirlReset>().girlSkills[GirlIndex];
            girl_change_manager.GetComponent<GirlReset>().danceButton.SetActive(true);

            UnlockedGirlList.Add(GirlIndex);


        }
        // After the block above adds the index, this block also runs on a first unlock, so the
        // unlock effect is spawned twice in that case.
        if (UnlockedGirlList.Contains(GirlIndex) == true)
        {
            girl_change_manager.GetComponent<GirlReset>().equipedInfo.SetActive(true);
            girl_change_manager.GetComponent<GirlReset>().equipGirlButton.SetActive(false);
            girl_change_manager.GetComponent<GirlReset>().bugGirlButton.SetActive(false);

            Instantiate(girl_change_manager.GetComponent<GirlReset>().effect_Girl_Unlcok, new Vector3(0, 0.1f, 0.5f), Quaternion.Euler(-90, 0, 0));
        }


        ES3.Save("UnlockedGirlList", UnlockedGirlList);
        try { AnalyzeManager.inst.OnEvent("BuyGirl"); } catch (Exception e) { }

    }

    void GirlCost()
    {


    }

    /// <summary>
    /// Removes the "hireEmployees" key, deletes the default Easy Save file, and clears all
    /// PlayerPrefs.
    /// </summary>
    public void ClearData()
    {
        ES3.DeleteKey("hireEmployees");
        ES3.DeleteFile();
        PlayerPrefs.DeleteAll();
    }
    public void OnBattleStart(int level)
    {
        try
        {
            AnalyzeManager.inst.OnBegin("Level-" + level);
        }
        catch (Exception e) { }
    }
    public void OnVictory(int level)
    {
        try
        {
            AnalyzeManager.inst.OnCompleted("Level-" + level);
        }
        catch(Exception e) { }
    }

    public void OnLose(int level)
    {
        try
        {
            AnalyzeManager.inst.OnFailed("Level-" + level,"");
        }
        catch (Exception e) { }
    }

    /// <summary>
    /// 判断是否应该显示提示
    /// </summary>
    /// <returns></returns>
    public bool HasEarnedCoinsToGet()
    {
        // Returns false if nobody is hired, or if the slot string was never saved.
        if (ES3.KeyExists("HireEmployees"))
        {
            var hireStr = ES3.Load<string>("HireEmployees");
            if (!hireStr.Contains("1"))
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        var officeLevel = ES3.Load<int>("OfficeLevel", 0);
        // Checks the timestamps for indices 0 up to, but not including, the stored office level. A
        // missing, empty or unparsable timestamp is skipped.
        for (int i = 0; i < officeLevel; i++)
        {
            string lastTimeStr = "";
            if (ES3.KeyExists("LastGetCoinTime"+i))
            {
                lastTimeStr = ES3.Load<string>("LastGetCoinTime" + i);
                if (!string.IsNullOrEmpty(lastTimeStr))
                {
                    long lastTimeFileTime = 0;
                    if (long.TryParse(lastTimeStr,out lastTimeFileTime))
                    {
                        DateTime lastTime = DateTime.FromFileTime(lastTimeFileTime);
                        // True as soon as any timestamp is older than generateInterval seconds.
                        if ((DateTime.Now - lastTime).TotalSeconds >coinGenerateConfig.generateInterval)
                        {
                            return true;
                        }
                    }
                }
            }

        }        
        return false;
    }

    //通关失败-消费游戏币重来
    public void RetryLevel_Cost()
    {
        // Level numbers start at 1, so the replay price is read from levels[currentLevel - 1].
        int CurrentLevelUnlockPrice = LevelConfig.GetComponent<ChapterConfig>().levels[currentLevel-1].replayPrice;
        // This local variable shadows the Coin field. The coins are deducted straight in the save,
        // so the field is not updated and no spend event is reported.
        int Coin = ES3.Load<int>("Coin");
        if (Coin >= CurrentLevelUnlockPrice)
        {
            ES3.Save("Coin", Coin - CurrentLevelUnlockPrice);
            gameManager.GetComponent<LoadScenes>().RetryLevel();
        }
        // This message is logged whether or not the retry was paid for.
        Debug.Log("RetryLevelCostSuccess");
    }
}
