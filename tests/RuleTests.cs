/*
 * Each test sets up one rule or edge case and asserts on its result: which clicks select a card,
 * which tiles accept a plant, how damage, healing and status times combine, and how images,
 * sounds, drops and removal follow health. The sun totals rely on card prices seen on the lawn,
 * where the sunflower and the wall both cost 50 out of 1000. A few tests switch to online mode or
 * change GameSpeed to show that Sets calls and timers still behave as they do offline.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;
using static 场景;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void 选卡_无预设体_冷却中_阳光不足都不选中_再点取消()
    {
        // A card is refused while it has no prefab, while its cooldown of 7 is short of the 7.5 it
        // needs, or while sun, at 99, is below its price of 100.
        新场("100");
        UI_卡牌框 卡 = 场.卡牌["豌豆射手"], 葵卡 = 场.卡牌["向日葵"];
        GameObject 预设体 = 卡.生成单位;
        卡.生成单位 = null;
        卡.点击();
        Assert.False(卡.被点击);
        卡.生成单位 = 预设体;
        卡.冷却时间 = 7;
        卡.点击();
        Assert.False(卡.被点击);
        卡.冷却时间 = 7.5f;
        场.游戏UI.阳光值 = "99";
        卡.点击();
        Assert.False(卡.被点击);
        场.游戏UI.阳光值 = "100";
        卡.点击();
        Assert.True(卡.被点击);

        // Clicking another card moves the selection to it, and clicking the selected card again
        // clears the selection.
        葵卡.点击();
        Assert.False(卡.被点击);
        Assert.Same(葵卡, 场.游戏UI.当前选择卡牌);
        葵卡.点击();
        Assert.False(葵卡.被点击);
        Assert.Null(场.游戏UI.当前选择卡牌);
    }

    [Fact]
    public void 格子_占用拒绝_南瓜罩类可叠_容器植物不能叠在南瓜罩上()
    {
        新场();
        Data_单位属性 墙 = 种植("坚果墙", 1, 1);
        // The occupied tile refuses the sunflower, the card stays selected, and sun stays at 950,
        // the 1000 start minus only the wall.
        种植("向日葵", 1, 1);
        Assert.Single(Find.Data单位集(1));
        Assert.True(场.卡牌["向日葵"].被点击);
        Assert.Equal("950", 场.游戏UI.阳光值);

        // A unit flagged as a pumpkin-type plant lets the still-selected card plant on its tile.
        墙.是南瓜罩类植物 = true;
        场.格子[1, 1].点击();
        帧();
        Assert.Equal(2, Find.Data单位集(1).Count);

        种植("坚果墙", 1, 3).是南瓜罩类植物 = true;
        // A container-plant card cannot go on a pumpkin-type plant, so the count stays at 3.
        场.卡牌["坚果墙"].容器植物 = true;
        种植("坚果墙", 1, 3);
        Assert.Equal(3, Find.Data单位集(1).Count);
    }

    [Fact]
    public void 路线_离开时移出列表()
    {
        新场();
        Data_单位属性 墙 = 种植("坚果墙", 2, 1);
        // Moving the unit to lane 3's y makes the next frame take it out of lane 2's list and into
        // lane 3's, with 编号 updated.
        墙.transform.position = new Vector2(1, 草坪.路线Y(3));
        帧();
        Assert.Empty(Find.Data单位集(2));
        Assert.Equal(3, 墙.编号);
        Assert.Contains(墙.gameObject, Find.Data单位集(3));
    }

    [Fact]
    public void 伤害_等于防具_治疗不超上限_闪光只延长()
    {
        新场();
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8);
        // Damage equal to the armor zeroes it and leaves health untouched at 270; negative damage
        // heals, but not past 270.
        Sets.伤害(null, 僵尸.gameObject, 370, default, default);
        Assert.Equal((0f, 270f), (僵尸.防具生命值, 僵尸.生命值));
        Sets.伤害(null, 僵尸.gameObject, -1000, default, default);
        Assert.Equal(270, 僵尸.生命值);

        // A later, shorter hurt time does not cut the one already running.
        Sets.状态(僵尸.gameObject, 单位类型_状态.受到伤害, 0.25f);
        Sets.状态(僵尸.gameObject, 单位类型_状态.受到伤害, 0.1f);
        Assert.Equal(0.25f, 僵尸.状态_受到伤害);
        帧();
        // While hurt, the skeleton's material is brightened past 1 in red.
        MeshRenderer 渲染 = 僵尸.Data_Arm.transform.GetChild(0).GetComponent<MeshRenderer>();
        Assert.True(渲染.material.color.r > 1);
        秒(1);
        Assert.True(僵尸.状态_受到伤害 <= 0);
    }

    [Fact]
    public void 受伤音效_防具与本体_播放后按长度移除()
    {
        新场();
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8);
        AudioClip 防具声 = new AudioClip { length = 0.5f }, 本体声 = new AudioClip { length = 0.5f };
        僵尸.受伤音效_防具 = new List<AudioClip> { 防具声 };
        僵尸.受伤音效_本体 = new List<AudioClip> { 本体声 };
        // One second first, so that the AudioSource found next belongs to the hurt sound and not
        // to the planting sound.
        秒(1);
        Sets.伤害(null, 僵尸.gameObject, 20, default, default);
        AudioSource 声音 = Object.FindObjectOfType<AudioSource>();
        Assert.Same(防具声, 声音.clip);
        Assert.True(声音.isPlaying);
        // The sound's object is removed once its 0.5-second clip has played: present at 0.45
        // seconds, gone by 0.55.
        秒(0.45f);
        Assert.True(声音);
        秒(0.1f);
        Assert.False(声音);
        // This 350 takes the last of the armor, and the body clip plays.
        Sets.伤害(null, 僵尸.gameObject, 350, default, default);
        Assert.Same(本体声, Object.FindObjectOfType<AudioSource>().clip);
    }

    [Fact]
    public void 单位图像_方向尺寸与骨架位置()
    {
        新场();
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8);
        // Zombies face -1, so a size of 2 gives an x scale of -2; the skeleton sits 高度 above the
        // unit.
        僵尸.尺寸 = 2;
        僵尸.高度 = 0.5f;
        帧();
        Assert.Equal((-2f, 2f), (僵尸.transform.localScale.x, 僵尸.transform.localScale.y));
        Assert.Equal(僵尸.transform.position.y + 0.5f, 僵尸.Data_Arm.transform.position.y, 3);
        Assert.Equal(僵尸.transform.position.x, 僵尸.Data_Arm.transform.position.x, 3);
    }

    [Fact]
    public void 联机模式_Sets经RPC送达()
    {
        新场(离线模式: false);
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8), 射手 = 种植("豌豆射手", 2, 0);
        // Online, Sets calls go through RPC but still take effect at once here: 370 - 100 = 270
        // armor.
        Sets.伤害(null, 僵尸.gameObject, 100, default, default);
        Assert.Equal(270, 僵尸.防具生命值);
        Sets.状态(僵尸.gameObject, 单位类型_状态.受到伤害, 0.3f);
        Assert.Equal(0.3f, 僵尸.状态_受到伤害);
        Sets.发射子弹(射手.gameObject);
        Assert.Equal(PhotonNetwork.LocalPlayer.UserId, Object.FindObjectOfType<Data_投射物属性>().玩家);
    }

    [Fact]
    public void 豌豆射手_不打身后_射程外的敌人和友军()
    {
        新场();
        Data_单位属性 射手 = 种植("豌豆射手", 1, 4);
        // With a range of 3 from column 4, the zombie behind it, the zombie at column 8 and the
        // friendly wall at column 6 all give no target and no pea.
        射手.GetComponent<AI_豌豆射手>().攻击范围 = 3;
        种植("路障僵尸", 1, 1);
        种植("路障僵尸", 1, 8);
        种植("坚果墙", 1, 6);
        秒(3);
        Assert.Null(射手.目标);
        Assert.Null(Object.FindObjectOfType<Data_投射物属性>());
    }

    [Fact]
    public void 豌豆_他人射手不伤害_无法阻挡子弹的单位不消耗豌豆()
    {
        新场();
        Data_单位属性 射手 = 种植("豌豆射手", 1, 0), 僵尸 = 种植("路障僵尸", 1, 2);
        // A pea from another player's shooter still spends itself on the zombie but does no
        // damage.
        射手.photonView.Owner = new Player { UserId = "他人" };
        Sets.发射子弹(射手.gameObject);
        Data_投射物属性 豌豆 = Object.FindObjectOfType<Data_投射物属性>();
        Assert.True(等到(() => 豌豆.生命值 <= 0, 1));
        Assert.Equal(370, 僵尸.防具生命值);
        Assert.True(等到(() => !豌豆, 1));

        射手.photonView.Owner = PhotonNetwork.LocalPlayer;
        // A unit that cannot block peas is still hurt, but the pea keeps its health of 1 and flies
        // on past it.
        僵尸.无法阻挡子弹 = true;
        Assert.True(等到(() => 僵尸.防具生命值 < 370, 2));
        Data_投射物属性 穿过 = Object.FindObjectOfType<Data_投射物属性>();
        Assert.Equal(1, 穿过.生命值);
        秒(0.3f);
        Assert.True(穿过.transform.position.x > 僵尸.transform.position.x + 0.5f);
    }

    [Fact]
    public void 僵尸_掉胳膊掉头_无头衰减_死亡后移除()
    {
        新场();
        Data_单位属性 僵尸 = 种植("路障僵尸", 2, 8);
        // At 170 health the zombie reaches stage 1 and drops its arm; at 80 it reaches stage 2,
        // loses its head and armor, and then loses 20 health a second.
        僵尸.生命值 = 170;
        帧();
        Assert.Equal(1, 僵尸.临界点);
        Assert.Equal(-1, 僵尸.Data_Arm.armature.GetSlot("右手").displayIndex);
        Assert.True(Object.FindObjectOfType<Data_掉落物>());

        僵尸.生命值 = 80;
        帧();
        Assert.Equal(2, 僵尸.临界点);
        Assert.Equal((0f, 单位类型_防具.无), (僵尸.防具生命值, 僵尸.防具类型));
        Assert.Equal(-1, 僵尸.Data_Arm.armature.GetSlot("头部").displayIndex);
        float 生命 = 僵尸.生命值;
        秒(1);
        Assert.Equal(20, 生命 - 僵尸.生命值, 0);

        // At zero health it plays the death animation, is removed within 1.5 seconds, and leaves
        // its lane list.
        僵尸.生命值 = 0;
        帧();
        Assert.Equal("death", 僵尸.当前动画);
        Assert.True(等到(() => !僵尸, 1.5f));
        Assert.Empty(Find.Data单位集(2));
    }

    [Fact]
    public void 僵尸_路障和铁桶分段换图_破损时掉落()
    {
        新场();
        Data_单位属性 路障 = 种植("路障僵尸", 1, 8), 铁桶 = 种植("路障僵尸", 2, 8);
        铁桶.防具类型 = 单位类型_防具.铁桶;
        帧();
        foreach (var (僵尸, 首图) in new[] { (路障, 0), (铁桶, 3) })
        {
            Slot 防具 = 僵尸.Data_Arm.armature.GetSlot("防具");
            // Images step from the base index (0 for cones, 3 for buckets) to +1 at 200 and +2 at
            // 100, and go back to the base at full armor; no drop spawns until the armor reaches
            // zero.
            foreach (var (防具生命, 图) in new[] { (200, 首图 + 1), (100, 首图 + 2), (370, 首图) })
            {
                僵尸.防具生命值 = 防具生命;
                帧();
                Assert.Equal(图, 防具.displayIndex);
            }
            Assert.Null(Object.FindObjectOfType<Data_掉落物>());
            僵尸.防具生命值 = 0;
            帧();
            Assert.Equal((-1, 单位类型_防具.无), (防具.displayIndex, 僵尸.防具类型));
            Data_掉落物 掉落 = Object.FindObjectOfType<Data_掉落物>();
            Assert.True(掉落.transform.position.y > 僵尸.transform.position.y + 1);
            // The drop is destroyed so that the next loop finds only the bucket's drop.
            Object.Destroy(掉落.gameObject);
            帧();
        }
    }

    [Fact]
    public void 坚果墙_每段只换一次图_盔甲分段()
    {
        新场();
        Data_单位属性 墙 = 种植("坚果墙", 1, 4);
        Slot 外壳 = 墙.Data_Arm.armature.GetSlot("外壳1"), 装甲 = 墙.Data_Arm.armature.GetSlot("装甲1");
        墙.生命值 = 2500;
        帧();
        // An image is set only when the stage changes, so a hand-set index survives another frame
        // at the same health.
        外壳.displayIndex = 9;
        帧();
        Assert.Equal(9, 外壳.displayIndex);

        墙.防具类型 = 单位类型_防具.盔甲;
        // With a cap of 300, armor at 300, 150 and 50 shows images 0, 1 and 2; at 0 the slot is
        // hidden and the armor type is cleared.
        墙.防具生命值_上限 = 300;
        foreach (var (防具生命, 图) in new[] { (300, 0), (150, 1), (50, 2), (0, -1) })
        {
            墙.防具生命值 = 防具生命;
            帧();
            Assert.Equal(图, 装甲.displayIndex);
        }
        Assert.Equal(单位类型_防具.无, 墙.防具类型);
    }

    [Fact]
    public void 阳光_没有计数框时经PUN移除()
    {
        新场();
        种植("向日葵", 3, 0);
        Assert.True(等到(() => Object.FindObjectOfType<UI_阳光>(), 2));
        UI_阳光 阳光 = Object.FindObjectOfType<UI_阳光>();
        // With no counter box, a collected sun is removed at once through PUN, 拾取 is reset, and no
        // sun is added: 1000 - 50 stays 950.
        场.游戏UI.阳光显示框 = null;
        阳光.拾取阳光();
        帧();
        Assert.False(阳光);
        Assert.False(阳光.拾取);
        Assert.Equal("950", 场.游戏UI.阳光值);
    }

    [Fact]
    public void GameSpeed为0时计时和移动都停止()
    {
        新场();
        // At GameSpeed 0 the zombie stays at x = 8, the card cooldown stays at its post-planting
        // 0, and the sunflower makes no sun.
        场.游戏管理器.GameSpeed = 0;
        Data_单位属性 僵尸 = 种植("路障僵尸", 1, 8), 葵 = 种植("向日葵", 2, 0);
        秒(3);
        Assert.Equal(8, 僵尸.transform.position.x);
        Assert.Equal(0, 场.卡牌["向日葵"].冷却时间);
        Assert.Null(Object.FindObjectOfType<UI_阳光>());
    }
}
