/*
 * Drives a melee zombie unit. Every client updates its wounds, armour sprites, animation speed and
 * draw order each frame, while only the Photon owner of a living zombie drains its HP, picks a
 * target, deals damage and walks. The steps share state through Data: the logic asks for an
 * animation by setting Data.当前动画, and on the next frame 动画配置 fades it in and records it in 播放动画,
 * which 移动 and 动画速度 read. Falling past two HP thresholds first strips the arm and then the head,
 * spawning drop objects and sounds. Armour shows three wear stages before it falls off.
 * DragonBones frame events set the walking stride and let the owner destroy the networked object
 * at the DEATH event of the death animation.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using Photon.Pun;
public class AI_普通僵尸 : MonoBehaviourPun
{
    [Header("设置")]
    public Data_单位属性 Data;
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型;
    /// <summary>
    /// Stride factor set to 0.2 or 1 by the WALK_1 and WALK_2 frame events and multiplied into each
    /// frame's translation, so the speed pulses with the walk cycle.
    /// </summary>
    public float 移动速率;
    public bool 移动中;
    [Header("Data")]
    public float 攻击力 = 50;
    /// <summary>
    /// Horizontal reach only: 判断_目标条件 compares the gap on the x axis and ignores y.
    /// </summary>
    public float 攻击范围 = 0.5f;
    public float 攻击冷却_上限 = 0.5f;
    /// <summary>
    /// 攻击冷却 counts up toward 攻击冷却_上限. Because it starts equal to the limit, the first hit lands as
    /// soon as a target is found.
    /// </summary>
    public float 攻击冷却 = 0.5f;
    /// <summary>
    /// Local walking multiplier, applied on top of Data.移动速度 in 移动.
    /// </summary>
    public float 移动速度 = 0.4f;
    /// <summary>
    /// When true, an idle zombie that is free to move switches from stand to walk.
    /// </summary>
    public bool 闲置移动 = true;
    [Header("动画")]
    public string 播放动画;
    [Header("音效")]
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    public List<AudioClip> 断肢音效 = new List<AudioClip>();
    public List<AudioClip> 死亡音效 = new List<AudioClip>();
    [Header("特效")]
    //-----------------------------------------预设体/物品
    public List<Sprite> 飞物_胳膊 = new List<Sprite>();
    public List<Sprite> 飞物_头部 = new List<Sprite>();
    public List<Sprite> 飞物_路障 = new List<Sprite>();
    public List<Sprite> 飞物_铁桶 = new List<Sprite>();
    void Start()
    {
        // The listener is registered before Update's first FadeIn, so frame events from every
        // animation reach 事件监听.
        Data.当前动画 = "stand";
        //动画事件
        Data.Data_Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件监听);
    }
    void Update()
    {
        // These visual steps run on every client, so remote copies also show wounds and animation
        // changes. The steps inside the check change game state and run only on the owner of a
        // living zombie. Animation requests made by 攻击 and 移动 are applied by 动画配置 on the following
        // frame.
        临界点();
        动画配置();
        动画速度();
        动画深度();
        if (photonView.IsMine && Data.生命值 > 0)
        {
            尸体损耗();
            检索目标();
            攻击();
            移动();
        }
    }
    //临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点
    private void 临界点()
    {
        //身体破损
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.5f + Data.生命值_临界点 && Data.临界点 < 1)
        {
            // The first stage fires once, when HP reaches the midpoint between the maximum and
            // 生命值_临界点. For example, a maximum of 270 and a critical point of 90 give (270 - 90) *
            // 0.5 + 90 = 180. The flag stops it from repeating, and one large hit can trigger both
            // stages in the same call.
            Data.临界点 = 1;
            //------------------
            Data.Data_Arm.armature.GetSlot("右胳膊").displayIndex = 1;
            Slot 小胳膊 = Data.Data_Arm.armature.GetSlot("右小胳膊");
            小胳膊.displayIndex = -1;
            小胳膊.displayController = "none";
            Slot 手 = Data.Data_Arm.armature.GetSlot("右手");
            手.displayIndex = -1;
            手.displayController = "none";
            if (断肢音效.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so any index from 0 to
                // Count - 1 can be picked.
                Sets.播放音乐(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }
            if (飞物_胳膊.Count > 0)
            {
                // Plain Instantiate creates a local object rather than a networked one. Because
                // this method runs on every client, each client spawns its own drop.
                GameObject 胳膊 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 掉落物属性 = 胳膊.GetComponent<Data_掉落物>();
                掉落物属性.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_胳膊[Random.Range(0, 飞物_胳膊.Count)];
                // The drop starts 0.4 × 尺寸 above the zombie (0.9 for the head and 1.1 for armour
                // below). 落点Y is set to the zombie's own y.
                胳膊.transform.position = new Vector2(transform.position.x, transform.position.y + 0.4f * Data.尺寸);
                掉落物属性.落点Y = transform.position.y;
                // A random sideways speed from -2 to 2 and an upward speed from 1 to 2 scatter the
                // piece.
                掉落物属性.X速度 = Random.Range(-2f, 2f);
                掉落物属性.Y速度 = Random.Range(1f, 2f);
                // Multiplying by Data.方向 mirrors the sprite to match the zombie's facing, at half
                // the unit's size.
                掉落物属性.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                掉落物属性.影子.localScale = new Vector2(Data.尺寸 * 1.5f, Data.尺寸 * 1);
            }
        }
        if (Data.生命值 <= Data.生命值_临界点 && Data.临界点 < 2)
        {
            // The second stage fires at or below 生命值_临界点. Zeroing 防具生命值 here makes the armour
            // branches further down in this same call drop any helmet at once.
            Data.临界点 = 2;
            Data.防具生命值 = 0;
            //------------------
            Slot 头 = Data.Data_Arm.armature.GetSlot("头部");
            头.displayIndex = -1;
            头.displayController = "none";
            Slot 嘴 = Data.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "none";
            if (断肢音效.Count > 0)
            {
                Sets.播放音乐(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }
            if (飞物_头部.Count > 0)
            {
                GameObject 头颅 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 掉落物属性 = 头颅.GetComponent<Data_掉落物>();
                掉落物属性.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_头部[Random.Range(0, 飞物_头部.Count)];
                头颅.transform.position = new Vector2(transform.position.x, transform.position.y + 0.9f * Data.尺寸);
                掉落物属性.落点Y = transform.position.y;
                掉落物属性.X速度 = Random.Range(-2f, 2f);
                掉落物属性.Y速度 = Random.Range(1f, 2f);
                掉落物属性.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                掉落物属性.影子.localScale = new Vector2(Data.尺寸 * 3f, Data.尺寸 * 1.5f);
            }
        }
        //
        if (Data.生命值 <= 0 && Data.当前动画 != "death")
        {
            // 播放动画 is cleared so that 动画配置 sees a mismatch and fades the death animation in. The
            // != "death" test makes this happen only once.
            播放动画 = "";
            Data.当前动画 = "death";
        }
        //防具
        if (Data.防具类型 == 单位类型_防具.路障)
        {
            //1
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                // Wear stages use thirds of 防具生命值_上限. With a maximum of 100, HP of 66 and above
                // shows index 0, 33 up to under 66 shows index 1, and under 33 shows index 2. The
                // stage flag changes the slot only when the stage changes.
                Data.防具临界点 = 1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 0;
            }
            //2
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点 = 2;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 1;
            }
            //3
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 2;
            }
            //0
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                // At 0 or below, both stage 3 and this branch match in one call, so the flag goes
                // through 3 to -1. Resetting 防具类型 to 无 stops the armour branches from running
                // again.
                Data.防具临界点 = -1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;
                //-----
                if (断肢音效.Count > 0)
                {
                    Sets.播放音乐(断肢音效[Random.Range(0, 断肢音效.Count)]);
                }
                if (飞物_路障.Count > 0)
                {
                    GameObject 头盔 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                    Data_掉落物 掉落物属性 = 头盔.GetComponent<Data_掉落物>();
                    掉落物属性.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_路障[Random.Range(0, 飞物_路障.Count)];
                    头盔.transform.position = new Vector2(transform.position.x, transform.position.y + 1.1f * Data.尺寸);
                    掉落物属性.落点Y = transform.position.y;
                    掉落物属性.X速度 = Random.Range(-2f, 2f);
                    掉落物属性.Y速度 = Random.Range(1f, 2f);
                    掉落物属性.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                    掉落物属性.影子.localScale = new Vector2(Data.尺寸 * 2.5f, Data.尺寸 * 1.5f);
                }
            }
        }
        // The iron bucket uses the same thresholds, with display indices 3, 4 and 5 of the same 防具
        // slot and a wider drop shadow.
        if (Data.防具类型 == 单位类型_防具.铁桶)
        {
            //1
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                Data.防具临界点 = 1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 3;
            }
            //2
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点 = 2;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 4;
            }
            //3
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 5;
            }
            //0
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                Data.防具临界点 = -1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;
                //-----
                if (断肢音效.Count > 0)
                {
                    Sets.播放音乐(断肢音效[Random.Range(0, 断肢音效.Count)]);
                }
                if (飞物_铁桶.Count > 0)
                {
                    GameObject 铁桶 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                    Data_掉落物 掉落物属性 = 铁桶.GetComponent<Data_掉落物>();
                    掉落物属性.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_铁桶[Random.Range(0, 飞物_铁桶.Count)];
                    铁桶.transform.position = new Vector2(transform.position.x, transform.position.y + 1.1f * Data.尺寸);
                    掉落物属性.落点Y = transform.position.y;
                    掉落物属性.X速度 = Random.Range(-2f, 2f);
                    掉落物属性.Y速度 = Random.Range(1f, 2f);
                    掉落物属性.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                    掉落物属性.影子.localScale = new Vector2(Data.尺寸 * 3f, Data.尺寸 * 1.5f);
                }
            }
        }
    }
    //尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗尸体损耗
    private void 尸体损耗()
    {
        if (Data.生命值 <= Data.生命值_临界点)
        {
            // A zombie at or below 生命值_临界点 loses 20 HP per second, scaled by game speed. At
            // GameSpeed 1, a zombie with 90 HP left reaches 0 after 4.5 seconds, and 临界点 then
            // starts the death animation.
            Data.生命值 -= 20 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }
    //检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标
    private void 检索目标()
    {
        // Each unit closer than the current pick replaces it, so the nearest valid enemy is chosen
        // each frame.
        Data.目标 = null;
        // Only units in this zombie's lane list, chosen by Data.编号, are considered.
        List<GameObject> 单位组 = Find.Data单位集(Data.编号);
        for (int i = 0; i < 单位组.Count; i++)
        {
            // Because Data.目标 was cleared above, 判断_目标距离 accepts the first valid unit outright.
            if (判断_目标条件(单位组[i]) && 判断_目标距离(单位组[i]))//判断
            {
                Data.目标 = 单位组[i];
            }
        }
    }
    //动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置
    private void 动画配置()
    {
        //-----------------
        if (播放动画 != Data.当前动画)
        {
            // The name is recorded before FadeIn, so the fade runs once per change rather than
            // every frame.
            播放动画 = Data.当前动画;
            Data.Data_Arm.animation.FadeIn(播放动画, -1, -1, 0, null);//渐隐;
        }
    }
    //动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度
    private void 动画速度()
    {
        // Stand, walk and death follow the movement speed, and attack follows the attack speed.
        // Any other name leaves timeScale unchanged.
        switch (播放动画)
        {
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "walk":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "death":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }
    //动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度
    private void 动画深度()
    {
        // Lower units draw in front: y = -1.5 gives 150 plus 层级序号, and y = 0.5 gives -50 plus it.
        // 层级序号 separates units at the same height.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 100) + Data.层级序号 + 0;
    }
    //攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击
    private void 攻击()
    {
        //攻击
        if (Data.无法攻击 == false)
        {
            if (Data.目标 != null)
            {
                if (Data.当前动画 != "attack")
                {
                    Data.当前动画 = "attack";
                }
                // Damage lands the moment the cooldown is full, not on an animation frame. A
                // zombie at or below 生命值_临界点 keeps the attack animation but deals nothing.
                if (攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点)
                {
                    攻击冷却 = 0;
                    Sets.伤害(gameObject, Data.目标, 攻击力, 攻击类型_伤害类型, 攻击类型_武器类型);
                    Sets.状态(Data.目标, 单位类型_状态.受到伤害, 0.25f);
                    if (攻击音效.Count > 0)
                    {
                        Sets.播放音乐(攻击音效[Random.Range(0, 攻击音效.Count)]);
                    }
                }
            }
            else if (Data.当前动画 == "attack")
            {
                // Without a target, a zombie still in its attack animation returns to stand. Once
                // that change is applied, 移动 can start walking.
                Data.当前动画 = "stand";
            }
        }
        //冷却
        if (攻击冷却 < 攻击冷却_上限)
        {
            // The cooldown keeps filling even while 无法攻击 is set and stops growing at the limit.
            // With a limit of 0.5 and all speed factors at 1, hits come every 0.5 seconds.
            攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
        }
    }
    //移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动移动
    private void 移动()
    {
        //条件
        if (播放动画 == "stand" && 闲置移动 && Data.无法移动 == false)
        {
            // The conditions read 播放动画, the animation already playing, so a change requested this
            // frame is acted on only after 动画配置 applies it.
            Data.当前动画 = "walk";
        }
        //动画显示
        if (播放动画 == "walk" && Data.无法移动)
        {
            // A walking zombie that becomes unable to move is put back to stand.
            Data.当前动画 = "stand";
        }
        if (播放动画 == "walk" && photonView.IsMine && Data.无法移动 == false)
        {
            //移动
            transform.Translate(new Vector2(移动速率, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed);
        }
    }
    //动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听
    private void 事件监听(string type, EventObject eventObject)
    {
        // DEATH_SOUND plays on every client. DEATH, WALK_1 and WALK_2 act only on the owner.
        switch (eventObject.name)
        {
            case "DEATH":
                if (photonView.IsMine)//------------------删除
                {
                    // PhotonNetwork.Destroy removes the object on all clients, so only the owner
                    // calls it.
                    PhotonNetwork.Destroy(gameObject);
                }
                break;
            case "DEATH_SOUND":
                if (死亡音效.Count > 0)
                {
                    Sets.播放音乐(死亡音效[Random.Range(0, 死亡音效.Count)]);
                }
                break;
            case "WALK_1":
                //移动速度
                if (photonView.IsMine)//------------------移动
                {
                    移动速率 = 0.2f;
                }
                break;
            case "WALK_2":
                if (photonView.IsMine)//------------------移动
                {
                    移动速率 = 1;
                }
                break;
        }
    }
    //判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标
    private bool 判断_目标条件(GameObject Obj)
    {
        // A valid target must be detectable, of another faction, alive, within 攻击范围 on the x axis,
        // and of collision type 平面 or 飘浮.
        if (Obj != null)
        {
            Data_单位属性 单位属性 = Obj.GetComponent<Data_单位属性>();
            //无法被检测
            if (单位属性.无法被检测 == true)
            {
                return false;
            }
            //阵营相反
            if (单位属性.阵营 == Data.阵营)
            {
                return false;
            }
            //生命大于0
            if (单位属性.生命值 <= 0)
            {
                return false;
            }
            //攻击范围
            if (Mathf.Abs(单位属性.transform.position.x - transform.position.x) > 攻击范围)
            {
                return false;
            }
            //高度
            if (单位属性.单位类型_碰撞类型 != 单位类型_碰撞.平面 && 单位属性.单位类型_碰撞类型 != 单位类型_碰撞.飘浮)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    private bool 判断_目标距离(GameObject Obj)
    {
        // With no current target, any unit passes. Otherwise it must be strictly closer by full 2D
        // distance, so on a tie the earlier unit in the list stays.
        if (Data.目标 != null && Obj != null)
        {
            //攻击范围
            if (Vector2.Distance(Obj.GetComponent<Data_单位属性>().transform.position, Data.transform.position) >= Vector2.Distance(Data.目标.transform.position, Data.transform.position))
            {
                return false;
            }
            return true;
        }
        return true;
    }
}
