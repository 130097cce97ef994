/*
 * 搭建 clears the Scene and builds a board in code: tagged 游戏管理器 and 游戏UI objects, a camera, five
 * lanes of nine tiles, the 掉落物, 豌豆 and 阳光 prefabs, four unit prefabs with one card each, and the
 * chat objects. Each prefab goes through Resources.Register, which keys it by name and takes it
 * out of the scene, so only the copies made from it later are stepped or found. The layer loop at
 * the end decides which colliders can trigger each other, and 屏幕点 inverts the camera's mapping so
 * the mouse can be aimed.
 */
using System.Collections.Generic;
using DragonBones;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds what the scene and the prefabs hold (game manager, UI, camera, lanes,
/// tiles, cards, chat) and registers the prefabs in Resources. Sounds, sprites and DragonBones art
/// are blank placeholders; the art lists the animations and frame events the AI scripts use.
/// </summary>
public class 草坪
{
    /// <summary>
    /// Only two pairs of these layers can trigger each other, as set by the loop at the end of 搭建:
    /// 路线层 with 单位层, and 受击层 with 子弹层.
    /// </summary>
    public const int 路线层 = 8, 单位层 = 9, 受击层 = 10, 子弹层 = 11;
    public const int 路线数 = 5, 列数 = 9;

    public Data_游戏管理器 游戏管理器;
    public Data_游戏UI 游戏UI;
    public Camera 摄像机;
    public readonly Dictionary<string, UI_卡牌框> 卡牌 = new Dictionary<string, UI_卡牌框>();
    /// <summary>
    /// Indexed [路线, 列] with lanes counted from 1, so row 0 stays empty and the first size is 路线数 +
    /// 1; 格子[1, 0] is the leftmost tile of the top lane.
    /// </summary>
    public readonly UI_地图格子[,] 格子 = new UI_地图格子[路线数 + 1, 列数];
    public ChatGui 聊天;
    public ChannelSelector[] 频道按钮;
    public ChatAppIdCheckerUI AppId检查;

    public static readonly AudioClip 音效 = new AudioClip { name = "音效", length = 0.5f };
    public static readonly Sprite 图片 = new Sprite { name = "图片" };
    /// <summary>
    /// Each Add gives a length in seconds, a play count (0 loops) and frame events: "attack" lasts
    /// 0.6 s, plays once and raises ATTACK at 0.3 s and ATTACK_END at its end, while "walk" loops
    /// every 2 s with WALK_1 at 0 and WALK_2 at 1 s.
    /// </summary>
    public static readonly DragonBonesArt 动画 = new DragonBonesArt()
        .Add("stand", 1, 0)
        .Add("attack", 0.6f, 1, (0.3f, "ATTACK"), (0.6f, "ATTACK_END"))
        .Add("walk", 2, 0, (0, "WALK_1"), (1, "WALK_2"))
        .Add("death", 1, 1, (0.2f, "DEATH_SOUND"), (1, "DEATH"))
        .Add("zd_stand", 0.5f, 0)
        .Add("zd_death", 0.3f, 1);

    /// <summary>Lane 1 is the top row; a tile stands 0.25 above its lane, where its units spawn.</summary>
    public static float 路线Y(int 路线) => 路线数 - 路线;

    public static 草坪 搭建(string 阳光值 = "50", bool 离线模式 = true)
    {
        Scene.Clear();
        var 场 = new 草坪();

        场.游戏管理器 = 物体("游戏管理器").AddComponent<Data_游戏管理器>();
        场.游戏管理器.gameObject.tag = "游戏管理器";
        场.游戏管理器.离线模式 = 离线模式;

        场.游戏UI = 物体("游戏UI").AddComponent<Data_游戏UI>();
        场.游戏UI.gameObject.tag = "游戏UI";
        场.游戏UI.阳光值 = 阳光值;
        // The example reads this position as screen pixels through ScreenToWorldPoint, so (100,
        // 1000) lies near the top left of the 1920×1080 screen.
        场.游戏UI.阳光显示框 = 子件<Text>(场.游戏UI.transform, "阳光显示框", new Vector2(100, 1000));

        // At (4, 2) with orthographicSize 4, the view spans y −2 to 6 and, at 16:9, x from about
        // −3.1 to 11.1, which covers columns 0 to 8 and the lanes at y 4 down to 0.
        场.摄像机 = 物体("Main Camera", new Vector2(4, 2)).AddComponent<Camera>();
        场.摄像机.gameObject.tag = "MainCamera";
        场.摄像机.orthographicSize = 4;

        for (int 路线 = 1; 路线 <= 路线数; 路线++)
        {
            GameObject 路 = 物体("路线" + 路线, new Vector2(4, 路线Y(路线)));
            路.layer = 路线层;
            路.AddComponent<Collider地图路线碰撞>().编号 = 路线;
            // The 20 × 0.6 box centred at x = 4 spans x −6 to 14, so a 0.4 body 0.25 above the
            // lane line overlaps it anywhere across the board, but not the box of the next lane 1
            // unit up.
            路.AddComponent<BoxCollider2D>().size = new Vector2(20, 0.6f);
            for (int 列 = 0; 列 < 列数; 列++)
            {
                // Tile (路线, 列) stands at x = 列, y = 路线Y + 0.25: tile (1, 0) is at (0, 4.25) and
                // tile (5, 8) at (8, 0.25).
                UI_地图格子 格 = 物体("格子", new Vector2(列, 路线Y(路线) + 0.25f)).AddComponent<UI_地图格子>();
                格.编号 = 路线;
                格.主体图像 = 格.gameObject.AddComponent<Image>();
                场.格子[路线, 列] = 格;
            }
        }

        GameObject 掉落物 = 物体("Obj_掉落物");
        Data_掉落物 掉落 = 掉落物.AddComponent<Data_掉落物>();
        掉落.掉落物 = 子件<SpriteRenderer>(掉落物.transform, "掉落物").transform;
        掉落.影子 = 子件<SpriteRenderer>(掉落物.transform, "影子").transform;
        Resources.Register(掉落物);

        GameObject 豌豆 = 物体("豌豆");
        豌豆.layer = 子弹层;
        豌豆.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        Data_投射物属性 豌豆属性 = 豌豆.AddComponent<Data_投射物属性>();
        豌豆属性.Data_Arm = 骨架(豌豆.transform);
        AI_豌豆射手子弹 豌豆AI = 豌豆.AddComponent<AI_豌豆射手子弹>();
        豌豆AI.Data = 豌豆属性;
        豌豆AI.攻击音效.Add(音效);
        Resources.Register(豌豆);

        GameObject 阳光 = 物体("阳光");
        UI_阳光 阳光控制 = 阳光.AddComponent<UI_阳光>();
        阳光控制.阳光核心 = 子件<SpriteRenderer>(阳光.transform, "阳光核心");
        阳光控制.阳光 = 子件<SpriteRenderer>(阳光.transform, "阳光");
        阳光控制.拾取音效.Add(音效);
        Resources.Register(阳光);

        Data_单位属性 向日葵 = 单位("向日葵", 300);
        AI_向日葵 向日葵AI = 向日葵.gameObject.AddComponent<AI_向日葵>();
        向日葵AI.Data = 向日葵;
        向日葵AI.子弹 = 阳光;

        Data_单位属性 豌豆射手 = 单位("豌豆射手", 300);
        AI_豌豆射手 豌豆射手AI = 豌豆射手.gameObject.AddComponent<AI_豌豆射手>();
        豌豆射手AI.Data = 豌豆射手;
        豌豆射手AI.子弹 = 豌豆;
        豌豆射手AI.攻击音效.Add(音效);

        Data_单位属性 坚果墙 = 单位("坚果墙", 4000);
        坚果墙.gameObject.AddComponent<AI_坚果墙>().Data = 坚果墙;

        Data_单位属性 僵尸 = 单位("路障僵尸", 270);
        僵尸.是占据格子的建筑物 = false;
        僵尸.生命值_临界点 = 90;
        僵尸.防具类型 = 单位类型_防具.路障;
        僵尸.防具生命值 = 僵尸.防具生命值_上限 = 370;
        AI_普通僵尸 僵尸AI = 僵尸.gameObject.AddComponent<AI_普通僵尸>();
        僵尸AI.Data = 僵尸;
        foreach (var 列表 in new[] { 僵尸AI.攻击音效, 僵尸AI.断肢音效, 僵尸AI.死亡音效 }) 列表.Add(音效);
        foreach (var 列表 in new[] { 僵尸AI.飞物_胳膊, 僵尸AI.飞物_头部, 僵尸AI.飞物_路障, 僵尸AI.飞物_铁桶 }) 列表.Add(图片);

        // After the prefab come 价格, 冷却, 阵营 and 方向: the plant cards all use 阵营 1 and 方向 1, while
        // the zombie card costs 0, cools for 1 s and uses 阵营 2 and 方向 −1.
        卡(场, "向日葵", 向日葵, 50, 7.5f, 1, 1);
        卡(场, "豌豆射手", 豌豆射手, 100, 7.5f, 1, 1);
        卡(场, "坚果墙", 坚果墙, 50, 30, 1, 1);
        卡(场, "路障僵尸", 僵尸, 0, 1, 2, -1);

        场.聊天 = 物体("ChatGui").AddComponent<ChatGui>();
        场.聊天.CurrentChannelText = 子件<Text>(场.聊天.transform, "频道内容");
        场.频道按钮 = new ChannelSelector[2];
        for (int i = 0; i < 场.频道按钮.Length; i++)
        {
            场.频道按钮[i] = 物体("频道按钮").AddComponent<ChannelSelector>();
            子件<Text>(场.频道按钮[i].transform, "标签");
        }
        场.AppId检查 = 物体("AppId检查").AddComponent<ChatAppIdCheckerUI>();
        场.AppId检查.Description = 子件<Text>(场.AppId检查.transform, "说明");

        // Lanes meet unit bodies, peas meet unit hit boxes; every other pair of these layers is ignored.
        int[] 层 = { 路线层, 单位层, 受击层, 子弹层 };
        // Pairs are visited in both orders, and each layer is also paired with itself;
        // IgnoreLayerCollision stores each pair smallest first, so both visits agree. (8, 9) stays
        // allowed, but (9, 9) is ignored, so two unit bodies never trigger each other.
        foreach (int a in 层)
            foreach (int b in 层)
                Physics2D.IgnoreLayerCollision(a, b, !(a == 路线层 && b == 单位层 || a == 单位层 && b == 路线层 || a == 受击层 && b == 子弹层 || a == 子弹层 && b == 受击层));
        return 场;
    }

    /// <summary>A unit prefab: body box on the root, a hit box child, an armature child, a PhotonView.</summary>
    static Data_单位属性 单位(string 名称, float 生命值)
    {
        GameObject 根 = 物体(名称);
        根.layer = 单位层;
        根.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        根.AddComponent<PhotonView>();
        BoxCollider2D 受击框 = 子件<BoxCollider2D>(根.transform, "受击框");
        受击框.gameObject.layer = 受击层;
        受击框.size = new Vector2(0.6f, 1);
        // With size 0.6 × 1 raised by 0.3, the hit box spans from 0.2 below to 0.8 above the root
        // and is wider than the 0.4 body.
        受击框.offset = new Vector2(0, 0.3f);
        Data_单位属性 属性 = 根.AddComponent<Data_单位属性>();
        属性.Data_Arm = 骨架(根.transform);
        属性.生命值 = 属性.生命值_上限 = 生命值;
        属性.是占据格子的建筑物 = true;
        属性.受伤音效_防具.Add(音效);
        属性.受伤音效_本体.Add(音效);
        Resources.Register(根);
        return 属性;
    }

    static void 卡(草坪 场, string 名称, Data_单位属性 预设体, int 价格, float 冷却, int 阵营, int 方向)
    {
        UI_卡牌框 卡牌 = 物体("卡牌框_" + 名称).AddComponent<UI_卡牌框>();
        卡牌.gameObject.tag = "卡牌框";
        卡牌.显示图片 = 图片;
        卡牌.生成单位 = 预设体.gameObject;
        卡牌.价格 = 价格;
        卡牌.冷却时间 = 卡牌.冷却时间上限 = 冷却;
        卡牌.阵营 = 阵营;
        卡牌.方向 = 方向;
        卡牌.放置音效.Add(音效);
        卡牌.显示图片组件 = 子件<Image>(卡牌.transform, "图标");
        卡牌.冷却覆盖组件 = 子件<Image>(卡牌.transform, "冷却覆盖");
        卡牌.冷却进度条组件 = 子件<Image>(卡牌.transform, "冷却进度条");
        卡牌.点击覆盖组件 = 子件<Image>(卡牌.transform, "点击覆盖");
        卡牌.价格覆盖组件 = 子件<Image>(卡牌.transform, "价格覆盖");
        卡牌.价格文字组件 = 子件<Text>(卡牌.transform, "价格");
        卡牌.价格文字组件_阴影 = 子件<Text>(卡牌.transform, "价格阴影");
        场.卡牌[名称] = 卡牌;
    }

    static UnityArmatureComponent 骨架(Transform 父)
    {
        UnityArmatureComponent 骨 = 子件<UnityArmatureComponent>(父, "骨架");
        骨.art = 动画;
        return 骨;
    }

    static GameObject 物体(string 名称, Vector2 位置 = default)
    {
        var 物 = new GameObject(名称);
        物.transform.position = 位置;
        return 物;
    }

    static T 子件<T>(Transform 父, string 名称, Vector2 位置 = default) where T : Component
    {
        GameObject 物 = 物体(名称, 位置);
        物.transform.SetParent(父, true);
        return 物.AddComponent<T>();
    }

    /// <summary>Where a world point shows on screen, for pointing the mouse at it.</summary>
    public Vector3 屏幕点(Vector3 世界)
    {
        // Inverse of Camera.ScreenToWorldPoint: 1080 / (2 × 4) gives 135 pixels per unit, so the
        // camera point (4, 2) maps to (960, 540) and tile (1, 0) at (0, 4.25) maps to (420,
        // 843.75); z is dropped.
        float 像素 = Screen.height / (2 * 摄像机.orthographicSize);
        Vector3 c = 摄像机.transform.position;
        return new Vector3((世界.x - c.x) * 像素 + Screen.width / 2f, (世界.y - c.y) * 像素 + Screen.height / 2f, 0);
    }
}
