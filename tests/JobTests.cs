/*
 * Each test builds a fresh lawn with the 场景 helpers, then drives it through card and tile clicks,
 * field writes on live components and Sets calls, stepping frames at 60 a second before asserting
 * on units, cards and UI. Where timing is loose, 等到 polls a condition up to a time limit instead
 * of waiting a fixed time. The lawn and the Photon settings are static and shared, so the assembly
 * runs tests one at a time.
 */
using System.Linq;
using DragonBones;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static 场景;
using Object = UnityEngine.Object;

/// <summary>One test a job, through the game's entry points as the example plays them.</summary>
public class JobTests
{
    [Fact]
    public void Job01_卡牌种植()
    {
        // Sun starts at 150 and the price is cut to 25, so a successful plant leaves "125"; the
        // same "125" after the second try shows a refused tile costs nothing.
        新场("150");
        UI_卡牌框 卡 = 场.卡牌["路障僵尸"];
        卡.价格 = 25;
        卡.点击();
        Assert.True(卡.被点击);
        Assert.Same(卡, 场.游戏UI.当前选择卡牌);

        // The click plays the planting sound at once, but the unit only appears in its lane list
        // after the next frame.
        场.格子[2, 8].点击();
        Assert.True(Object.FindObjectOfType<AudioSource>().isPlaying);
        帧();
        Data_单位属性 单位 = Find.Data单位集(2).Single().GetComponent<Data_单位属性>();
        Assert.StartsWith("路障僵尸", 单位.name);
        Assert.Equal((-1f, 2), (单位.方向, 单位.阵营));
        Assert.Equal("125", 场.游戏UI.阳光值);
        // Cooldown restarts at zero and counts up toward 冷却时间上限, so a card just used reads near
        // zero.
        Assert.True(卡.冷却时间 < 0.1f);
        Assert.False(卡.被点击);
        Assert.Null(场.游戏UI.当前选择卡牌);

        // With its type changed, this tile refuses the plant: no unit is added and no sun is
        // spent.
        场.格子[3, 8].类型 = (地图格子类型)1;
        卡.冷却时间 = 卡.冷却时间上限;
        卡.点击();
        场.格子[3, 8].点击();
        帧();
        Assert.Empty(Find.Data单位集(3));
        Assert.Equal("125", 场.游戏UI.阳光值);
    }

    [Fact]
    public void Job02_卡牌显示()
    {
        新场("50");
        UI_卡牌框 卡 = 场.卡牌["豌豆射手"];
        // With 50 sun against a price of 100, the price text is red (r 1, g 0) and the price
        // overlay half opaque; both clear once sun reaches the price and a frame passes.
        Assert.Same(草坪.图片, 卡.显示图片组件.sprite);
        Assert.Equal(1, 卡.显示图片组件.color.a);
        Assert.Equal(("100", "100"), (卡.价格文字组件.text, 卡.价格文字组件_阴影.text));
        Assert.Equal((1f, 0f), (卡.价格文字组件.color.r, 卡.价格文字组件.color.g));
        Assert.Equal(0.5f, 卡.价格覆盖组件.color.a);

        场.游戏UI.阳光值 = "100";
        卡.点击();
        帧();
        Assert.Equal((1f, 1f), (卡.价格文字组件.color.r, 卡.价格文字组件.color.g));
        Assert.Equal(0, 卡.价格覆盖组件.color.a);
        Assert.Equal(0.5f, 卡.点击覆盖组件.color.a);
        Assert.Equal(0, 卡.冷却覆盖组件.color.a);

        // 3.75 is half of 7.5, the cooldown at which the rule tests find this card ready, so the
        // bar is half filled and the cooldown overlay alpha is 0.25.
        卡.冷却时间 = 3.75f;
        帧();
        Assert.Equal(0.5f, 卡.冷却进度条组件.fillAmount, 2);
        Assert.Equal(0.25f, 卡.冷却覆盖组件.color.a);
    }

    [Fact]
    public void Job03_路线()
    {
        新场();
        // 编号 takes the lane and 层级序号 the order of arrival within it, and Find.Data单位集 returns the
        // game manager's lane list in that order.
        Data_单位属性 一 = 种植("坚果墙", 2, 1), 二 = 种植("坚果墙", 2, 3);
        Assert.Equal((2, 1), (一.编号, 一.层级序号));
        Assert.Equal((2, 2), (二.编号, 二.层级序号));
        Assert.Equal(new[] { 一.gameObject, 二.gameObject }, Find.Data单位集(2));
        Assert.Same(场.游戏管理器.Obj单位集2[0], Find.Data单位集(2)[0]);
        Assert.Empty(Find.Data单位集(1));
    }

    [Fact]
    public void Job04_豌豆射手()
    {
        新场();
        Data_单位属性 射手 = 种植("豌豆射手", 1, 0);
        // The shooter's 尺寸 carries over to its peas, as the localScale check shows.
        射手.尺寸 = 2;
        种植("路障僵尸", 1, 8);
        Assert.True(等到(() => Object.FindObjectOfType<Data_投射物属性>(), 2));
        Data_投射物属性 豌豆 = Object.FindObjectOfType<Data_投射物属性>();
        Assert.Equal("attack", 射手.当前动画);
        Assert.Equal(PhotonNetwork.LocalPlayer.UserId, 豌豆.玩家);
        Assert.Equal((20f, 1, 1f, 8f), (豌豆.攻击力, 豌豆.阵营, 豌豆.方向, 豌豆.移动速度));
        Assert.Equal(0.6f, 豌豆.高度, 3);
        帧();
        float y = 豌豆.transform.position.y;
        Assert.Equal((2f, 2f), (豌豆.transform.localScale.x, 豌豆.transform.localScale.y));
        Assert.Equal(y + 0.6f, 豌豆.Data_Arm.transform.position.y, 3);
        // Sorting order falls as y rises: for y = 1.5 it is -150 + 1000 = 850.
        Assert.Equal(-(int)(y * 100) + 1000, 豌豆.Data_Arm.sortingOrder);
        Assert.True(等到(() => 射手.当前动画 == "stand", 1));
    }

    [Fact]
    public void Job05_豌豆命中()
    {
        新场();
        种植("豌豆射手", 1, 0);
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 2);
        // The zombie starts with 370 armor and 270 health; the 20 from one pea all goes to the
        // armor.
        Assert.True(等到(() => 僵尸.防具生命值 < 370, 2));
        Data_投射物属性 豌豆 = Object.FindObjectOfType<Data_投射物属性>();
        Assert.Equal((350f, 270f), (僵尸.防具生命值, 僵尸.生命值));
        Assert.True(僵尸.状态_受到伤害 > 0);
        // A pea that hits drops to 0 health and stops where it is until it is destroyed.
        Assert.Equal(0, 豌豆.生命值);
        float x = 豌豆.transform.position.x;
        Assert.True(等到(() => !豌豆, 0.5f));
        Assert.Equal(x, 豌豆.transform.position.x);
    }

    [Fact]
    public void Job06_僵尸行走啃咬()
    {
        新场();
        Data_单位属性 墙 = 种植("坚果墙", 1, 5), 僵尸 = 种植("路障僵尸", 1, 7);
        Assert.Equal("walk", 僵尸.当前动画);
        // 无法移动 holds the zombie in place on the stand animation; two frames let that take effect
        // before x is measured.
        僵尸.无法移动 = true;
        帧(2);
        float x = 僵尸.transform.position.x;
        秒(1);
        Assert.Equal((x, "stand"), (僵尸.transform.position.x, 僵尸.当前动画));
        僵尸.无法移动 = false;
        // Once freed it walks to the wall and bites, leaving 3950, and one more second of biting
        // costs 100.
        Assert.True(等到(() => 墙.生命值 < 墙.生命值_上限, 15));
        Assert.InRange(僵尸.transform.position.x, 5, 5.5f);
        Assert.Equal("attack", 僵尸.当前动画);
        Assert.Equal(3950, 墙.生命值);
        秒(1);
        Assert.Equal(3850, 墙.生命值);
    }

    [Fact]
    public void Job07_向日葵与阳光()
    {
        新场("100");
        Data_单位属性 葵 = 种植("向日葵", 3, 0);
        // 100 sun minus the sunflower card's 50, plus this payout of 30, gives "80".
        葵.GetComponent<AI_向日葵>().阳光值 = 30;
        Assert.True(等到(() => Object.FindObjectOfType<UI_阳光>(), 2));
        UI_阳光 阳光 = Object.FindObjectOfType<UI_阳光>();
        Assert.Equal((30, 葵.transform.position.y), (阳光.阳光值, 阳光.Y底线));
        Assert.True(等到(() => 葵.当前动画 == "stand", 1));

        // Hovering the cursor over the sun for one frame collects it, with no click.
        Input.mousePosition = 场.屏幕点(阳光.transform.position);
        帧();
        Input.mousePosition = new Vector3();
        Assert.True(阳光.拾取);
        Assert.Equal("80", 场.游戏UI.阳光值);
        帧();
        // The text box shows the new total a frame after 阳光值 changes; the sun then flies to the
        // box and is destroyed near it.
        Assert.Equal("80", 场.游戏UI.阳光显示框.text);
        Assert.True(等到(() => !阳光, 2));
        Vector2 计数框 = 场.摄像机.ScreenToWorldPoint(场.游戏UI.阳光显示框.transform.position);
        Assert.True(Vector2.Distance(阳光.transform.position, 计数框) < 0.25f);
    }

    [Fact]
    public void Job08_坚果墙()
    {
        新场();
        Data_单位属性 墙 = 种植("坚果墙", 1, 4);
        Slot 外壳 = 墙.Data_Arm.armature.GetSlot("外壳1"), 嘴 = 墙.Data_Arm.armature.GetSlot("嘴");
        Assert.Equal((0, 0), (外壳.displayIndex, 嘴.displayIndex));
        // Health stages set the shell and mouth images: 2500 gives (1, 1), 1500 gives (2, 1), 500
        // gives (3, 2).
        foreach (var (生命, 外壳图, 嘴图) in new[] { (2500, 1, 1), (1500, 2, 1), (500, 3, 2) })
        {
            墙.生命值 = 生命;
            帧();
            Assert.Equal((外壳图, 嘴图), (外壳.displayIndex, 嘴.displayIndex));
        }
        墙.生命值 = 0;
        帧();
        Assert.False(墙);
    }

    [Fact]
    public void Job09_单位受伤_防具先吸收_生命不低于0()
    {
        新场();
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8);
        // 400 against 370 armor: the armor takes 370 and the other 30 comes off 270 health,
        // leaving 240; 1000 more stops health at 0.
        Sets.伤害(null, 僵尸.gameObject, 400, default, default);
        Assert.Equal((0f, 240f), (僵尸.防具生命值, 僵尸.生命值));
        Sets.伤害(null, 僵尸.gameObject, 1000, default, default);
        Assert.Equal(0, 僵尸.生命值);
    }

    [Fact]
    public void Job10_掉落物()
    {
        新场();
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8);
        // Zeroing the armor spawns a drop that spins, bounces three times, rests at 落点Y with its
        // shadow 0.1 below, and is removed later.
        僵尸.防具生命值 = 0;
        帧();
        Data_掉落物 路障 = Object.FindObjectOfType<Data_掉落物>();
        Assert.Same(草坪.图片, 路障.掉落物.GetComponent<SpriteRenderer>().sprite);
        帧();
        Assert.InRange(Mathf.Abs(路障.旋转速度), 150, 300);
        Assert.True(等到(() => 路障.落地次数 == 3, 3));
        秒(0.5f);
        Assert.Equal(路障.落点Y, 路障.掉落物.position.y);
        Assert.Equal((路障.掉落物.position.x, 路障.落点Y - 0.1f), (路障.影子.position.x, 路障.影子.position.y));
        Assert.Equal(1, 路障.掉落物.GetComponent<SpriteRenderer>().color.a);
        Assert.True(等到(() => !路障, 4));
    }

    [Fact]
    public void Job11_游戏管理器()
    {
        新场(离线模式: false);
        Assert.False(PhotonNetwork.OfflineMode);
        新场();
        Assert.True(PhotonNetwork.OfflineMode);
        UI_卡牌框 卡 = 场.卡牌["向日葵"];
        卡.冷却时间 = 0;
        // GameSpeed scales timers: at 2, one second of frames adds 2 to the cooldown.
        场.游戏管理器.GameSpeed = 2;
        秒(1);
        Assert.Equal(2, 卡.冷却时间, 1);
    }

    [Fact]
    public void Job12_聊天频道()
    {
        新场();
        场.聊天.AddMessage("对战", "玩家2: 僵尸来了");
        ChannelSelector 按钮 = 场.频道按钮[1];
        按钮.SetChannel("对战");
        Assert.Equal("对战", 按钮.GetComponentInChildren<UnityEngine.UI.Text>().text);
        按钮.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
        Assert.Contains("玩家2: 僵尸来了", 场.聊天.CurrentChannelText.text);
    }

    [Fact]
    public void Job13_ChatAppId检查()
    {
        // An empty AppIdChat shows a warning and a set one clears it after a frame; the empty
        // value is written back before the assert so later tests see the same settings, and the
        // text stays clear because the check only runs on a frame.
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "";
        新场();
        Assert.Contains("WARNING", 场.AppId检查.Description.text);
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "本机聊天";
        帧();
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "";
        Assert.Equal("", 场.AppId检查.Description.text);
    }
}
