/*
 * Plays one scripted session on the board from 草坪.搭建, calling the entry points the UI would (card
 * and tile 点击, Input.mousePosition over a sun, ChannelSelector.OnPointerClick) and printing game
 * fields through 说. Only 帧 advances the clock: it steps Scene and 时间 together in 1/60 s frames. 等到
 * and 跟踪 step until a condition holds and throw TimeoutException past their limit, so a stalled
 * game ends the run instead of hanging. 场 must be set by 搭建 before any helper runs.
 */
using System;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the lawn, then plays one session through the game's own entry points (card and
/// tile 点击 as the buttons call them, the mouse over a sun, a click on a chat channel), stepping
/// frames as the engine would and printing what the game's own fields show.
/// </summary>
public static class Program
{
    const float 帧长 = 1 / 60f;
    static 草坪 场;
    static float 时间;

    public static int Main()
    {
        场 = 草坪.搭建("50");
        // One frame comes first, so every MonoBehaviour has had its Start before anything is read.
        帧();
        说($"开局: 离线模式 {PhotonNetwork.OfflineMode}, 阳光值 {阳光值}");

        UI_卡牌框 向日葵卡 = 场.卡牌["向日葵"], 豌豆射手卡 = 场.卡牌["豌豆射手"], 坚果墙卡 = 场.卡牌["坚果墙"], 僵尸卡 = 场.卡牌["路障僵尸"];
        // 阳光值 "50" is below this card's 价格 of 100; the prints that follow show what the card and a
        // tile click do in that state.
        豌豆射手卡.点击();
        帧();
        说($"1. 阳光 {阳光值} 不够豌豆射手 ({豌豆射手卡.价格}): 被点击 {豌豆射手卡.被点击}, 价格文字 {颜色(豌豆射手卡.价格文字组件.color)}, 价格覆盖 {颜色(豌豆射手卡.价格覆盖组件.color)}");
        场.格子[1, 0].点击();
        帧();
        说($"   点击格子(1,0): 路线1 单位 {Find.Data单位集(1).Count} 个, 阳光值 {阳光值}");

        种植(向日葵卡, 3, 0);
        Data_单位属性 向日葵 = Find.Data单位集(3)[0].GetComponent<Data_单位属性>();
        说($"2. {向日葵.name} 种在路线 {向日葵.编号} x={向日葵.transform.position.x}: 阳光值 {阳光值}, 卡牌冷却 {向日葵卡.冷却时间:0.00}/{向日葵卡.冷却时间上限}, 被点击 {向日葵卡.被点击}");

        // FindObjectOfType searches only scene objects, and Register took the 阳光 prefab out of the
        // scene, so this waits for a copy; the result turns into a bool through Object's liveness
        // operator.
        等到(() => Object.FindObjectOfType<UI_阳光>(), 10);
        UI_阳光 阳光 = Object.FindObjectOfType<UI_阳光>();
        说($"3. 向日葵产生阳光: 值 {阳光.阳光值}, 位置 {(Vector2)阳光.transform.position}, 底线 {阳光.Y底线}");
        Input.mousePosition = 场.屏幕点(阳光.transform.position);
        帧();
        // Pixel (0, 0) is world (−3.1, −2), off every tile, so the sun lies under the mouse for
        // just one frame.
        Input.mousePosition = new Vector3();
        帧();
        说($"   鼠标移到阳光上: 拾取 {阳光.拾取}, 阳光值 {阳光值}, 计数框 \"{场.游戏UI.阳光显示框.text}\"");
        Vector2 计数框 = 场.摄像机.ScreenToWorldPoint(场.游戏UI.阳光显示框.transform.position);
        float 起飞 = 时间;
        // !阳光 turns true once the Scene destroys the sun, and its fields stay readable, so the
        // last position can still be printed.
        等到(() => !阳光, 5);
        说($"   阳光飞向计数框 {计数框} 并被移除: 用时 {时间 - 起飞:0.00}s, 最后位置 {(Vector2)阳光.transform.position}, 已移除 {!阳光}");

        // 150 covers 豌豆射手 (100) plus 坚果墙 (50) at the prices 搭建 gives their cards.
        收集阳光(150);
        种植(豌豆射手卡, 1, 0);
        种植(坚果墙卡, 1, 2);
        说($"4. 路线1: {string.Join(", ", Find.Data单位集(1).Select(u => $"{u.name} x={u.transform.position.x}"))}; 阳光值 {阳光值}");
        收集阳光(50);
        等到(() => 向日葵卡.冷却时间 >= 向日葵卡.冷却时间上限, 10);
        向日葵卡.点击();
        场.格子[1, 0].点击();
        帧();
        说($"   向日葵点在已占的格子(1,0): 路线1 单位 {Find.Data单位集(1).Count} 个, 阳光值 {阳光值}, 仍选中 {向日葵卡.被点击}");
        向日葵卡.点击();
        说($"   再点一次卡牌: 被点击 {向日葵卡.被点击}");

        Data_单位属性 僵尸 = 种植(僵尸卡, 1, 8);
        // Instantiate gives copies a "(Clone)" suffix, so the nut is matched by prefix.
        Data_单位属性 坚果墙 = Find.Data单位集(1).Select(u => u.GetComponent<Data_单位属性>()).First(u => u.name.StartsWith("坚果墙"));
        说($"5. 路障僵尸种在路线1 x={僵尸.transform.position.x}: 阵营 {僵尸.阵营}, 方向 {僵尸.方向}, 生命 {僵尸.生命值}, 路障 {僵尸.防具生命值}");
        Data_投射物属性 豌豆 = null;
        Data_掉落物 路障 = null;
        // 豌豆 and 路障 are caught by ??= the first time one exists and are kept after it is
        // destroyed, so "is null" means never seen and "!" means gone; the loop ends only once the
        // zombie and a 路障 that was seen are both gone.
        跟踪(() => !僵尸 && 路障 is not null && !路障, 90,
            ("豌豆", () => (豌豆 ??= Object.FindObjectOfType<Data_投射物属性>()) is null ? "无" : $"攻击力 {豌豆.攻击力}, 阵营 {豌豆.阵营}, 方向 {豌豆.方向}, 速度 {豌豆.移动速度}, 本机发射 {豌豆.玩家 == PhotonNetwork.LocalPlayer.UserId}"),
            ("僵尸动画", () => 僵尸.当前动画),
            ("僵尸x", () => Math.Round(僵尸.transform.position.x).ToString()),
            ("路障", () => $"{僵尸.防具类型} 防具临界点 {僵尸.防具临界点} 防具生命 {(僵尸.防具生命值 < 僵尸.防具生命值_上限 ? "受损" : "完好")}"),
            ("僵尸临界点", () => 僵尸.临界点 switch { 0 => "完整", 1 => "掉了胳膊", _ => $"掉了头, 路障生命 {僵尸.防具生命值}" }),
            ("路障掉落物", () => (路障 ??= Object.FindObjectOfType<Data_掉落物>()) is null ? "无" : !路障 ? "已消失" : $"落地 {路障.落地次数} 次{(路障.透明度 < 1 ? ", 淡出中" : "")}"),
            ("僵尸", () => 僵尸 ? "在场" : $"已移除, 路线1 还有 {string.Join(", ", Find.Data单位集(1).Select(u => u.name))}"));
        说($"   坚果墙生命 {坚果墙.生命值}/{坚果墙.生命值_上限}");

        收集阳光(50);
        等到(() => 坚果墙卡.冷却时间 >= 坚果墙卡.冷却时间上限, 40);
        坚果墙 = 种植(坚果墙卡, 2, 2);
        僵尸 = 种植(僵尸卡, 2, 8);
        说($"6. 坚果墙和路障僵尸种在路线2");
        跟踪(() => !坚果墙, 120,
            ("僵尸动画", () => 僵尸.当前动画),
            ("坚果墙", () => 坚果墙 ? $"临界点 {坚果墙.临界点}: 外壳1 {坚果墙.Data_Arm.armature.GetSlot("外壳1").displayIndex}, 嘴 {坚果墙.Data_Arm.armature.GetSlot("嘴").displayIndex}" : "生命 0, 已移除"));

        ChatGui 聊天 = 场.聊天;
        聊天.AddMessage("大厅", "玩家1: 你好");
        聊天.AddMessage("对战", "玩家2: 僵尸来了");
        聊天.AddMessage("对战", "玩家1: 种坚果墙");
        场.频道按钮[0].SetChannel("大厅");
        场.频道按钮[1].SetChannel("对战");
        说($"7. 频道按钮: {string.Join(", ", 场.频道按钮.Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text))}");
        foreach (ChannelSelector 按钮 in 场.频道按钮)
        {
            按钮.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
            说($"   点击 {按钮.Channel}: ChatGui 显示 \"{聊天.CurrentChannelText.text.Replace("\n", " | ")}\"");
        }
        // A frame before each read lets the checker react to the current AppIdChat.
        帧();
        说($"   Chat AppId 为空: \"{场.AppId检查.Description.text.Replace("\n", " ")}\"");
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "本机聊天";
        帧();
        说($"   设了 Chat AppId 后: \"{场.AppId检查.Description.text}\"");
        return 0;
    }

    static string 阳光值 => 场.游戏UI.阳光值;

    static string 颜色(Color c) => $"({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})";

    static void 说(string 话) => Console.WriteLine($"[{时间,6:0.00}s] {话}");

    static void 帧(int 次数 = 1)
    {
        for (int i = 0; i < 次数; i++)
        {
            Scene.Step(帧长);
            时间 += 帧长;
        }
    }

    static void 等到(Func<bool> 条件, float 秒)
    {
        // The condition is checked before any step, so one that is already true returns at once;
        // the limit is checked only while waiting, so 秒 = 10 allows about 600 frames.
        for (float 起 = 时间; !条件(); 帧())
            if (时间 - 起 > 秒) throw new TimeoutException("等了 " + 秒 + " 秒");
    }

    /// <summary>Clicks the card, then the tile, as their buttons would; returns the unit it planted.</summary>
    static Data_单位属性 种植(UI_卡牌框 卡牌, int 路线, int 列)
    {
        卡牌.点击();
        场.格子[路线, 列].点击();
        帧();
        // One frame after the clicks, the lane's last entry from Find.Data单位集 is returned; Last
        // throws if the lane has none.
        return Find.Data单位集(路线).Select(u => u.GetComponent<Data_单位属性>()).Last();
    }

    /// <summary>Points the mouse at each new sun until 阳光值 reaches the goal.</summary>
    static void 收集阳光(int 目标)
    {
        int 起 = int.Parse(阳光值);
        等到(() =>
        {
            UI_阳光 阳光 = Object.FindObjectOfType<UI_阳光>();
            // On each frame the mouse moves to the first unpicked sun, or to pixel (0, 0) when
            // there is none, so only one sun is aimed at at a time.
            Input.mousePosition = 阳光 && !阳光.拾取 ? 场.屏幕点(阳光.transform.position) : new Vector3();
            return int.Parse(阳光值) >= 目标;
        }, 60);
        Input.mousePosition = new Vector3();
        说($"   收集阳光: 阳光值 {起} → {阳光值}");
    }

    /// <summary>Steps frames until done, printing each watched value, then again each time it changes.</summary>
    static void 跟踪(Func<bool> 完成, float 秒, params (string 名, Func<string> 值)[] 项)
    {
        // Values are read once before any step, so the first prints show the starting state.
        string[] 旧 = 项.Select(i => i.值()).ToArray();
        for (int i = 0; i < 项.Length; i++) 说($"   {项[i].名}: {旧[i]}");
        for (float 起 = 时间; !完成(); )
        {
            if (时间 - 起 > 秒) throw new TimeoutException("等了 " + 秒 + " 秒");
            帧();
            for (int i = 0; i < 项.Length; i++)
            {
                string 新 = 项[i].值();
                if (新 != 旧[i]) 说($"   {项[i].名}: {新}");
                旧[i] = 新;
            }
        }
    }
}
