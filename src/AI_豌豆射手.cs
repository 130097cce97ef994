/*
 * Controls a ranged unit that fires straight projectiles at the nearest enemy in front of it.
 * Every client keeps its animation, speed and draw order up to date, while the owner of a living
 * unit picks a target and starts the attack animation once the cooldown is full. The shot is tied
 * to the animation: the ATTACK frame event calls Sets.发射子弹 and ATTACK_END returns the unit to
 * stand. The [PunRPC] method 发射子弹 spawns a projectile and copies this unit's stats into it. When
 * HP reaches 0, the owner destroys the unit at once, with no death animation.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
public class AI_豌豆射手 : MonoBehaviourPun
{
    [Header("设置")]
    public Data_单位属性 Data;
    public 攻击类型_伤害 攻击类型_伤害类型;
    [Header("Data")]
    public float 子弹生命值 = 1;
    public float 攻击力 = 20;
    /// <summary>
    /// Horizontal reach, checked together with the facing test in 判断_目标条件.
    /// </summary>
    public float 攻击范围 = 10;
    public float 攻击冷却_上限 = 1.1f;
    /// <summary>
    /// Starting equal to the limit lets the first shot begin as soon as a target is found.
    /// </summary>
    public float 攻击冷却 = 1.1f;
    //------------------
    public 攻击类型_武器 攻击类型_武器类型 = 攻击类型_武器.直线投射物;
    [Header("动画")]
    public string 播放动画;
    [Header("音效")]
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    [Header("特效")]
    //-----------------------------------------预设体/物品
    public GameObject 子弹;
    void Start()
    {
        Data.当前动画 = "stand";
        //动画事件
        Data.Data_Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件监听);
    }
    void Update()
    {
        临界点();
        动画配置();
        动画速度();
        动画深度();
        if (photonView.IsMine && Data.生命值 > 0)
        {
            检索目标();
            攻击();
        }
    }
    //临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点临界点
    private void 临界点()
    {
        // This runs on every client, but only the owner destroys, since PhotonNetwork.Destroy
        // removes the object everywhere.
        if (Data.生命值 <= 0 && photonView.IsMine)
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }
    //检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标检索目标
    private void 检索目标()
    {
        // Targets are chosen only when the cooldown is full, so the current one is kept until the
        // next shot is due.
        if (攻击冷却 >= 攻击冷却_上限)
        {
            Data.目标 = null;
            List<GameObject> 单位组 = Find.Data单位集(Data.编号);
            for (int i = 0; i < 单位组.Count; i++)
            {
                if (判断_目标条件(单位组[i]) && 判断_目标距离(单位组[i]))
                {
                    Data.目标 = 单位组[i];
                }
            }
        }
    }
    //动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置动画配置
    private void 动画配置()
    {
        //-----------------
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            Data.Data_Arm.animation.FadeIn(播放动画, -1, -1, 0, null);//渐隐;
        }
    }
    //动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度动画速度
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                // Only stand and attack set a speed; other names keep the previous timeScale.
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }
    //动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度动画深度
    private void 动画深度()
    {
        // Lower y draws in front, and 层级序号 separates units at the same height.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 100) + Data.层级序号 + 0;
    }
    //攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击攻击
    private void 攻击()
    {
        //攻击
        if (Data.无法攻击 == false)
        {
            // Starting an attack only sets the animation; the projectile leaves on the ATTACK
            // frame event.
            if (Data.目标 != null && 攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点)
            {
                // A random reset between -0.1 and 0.1 staggers shots. With a limit of 1.1 and
                // speed factors at 1, the next shot is ready after 1.0 to 1.2 seconds.
                攻击冷却 = Random.Range(-0.1f, 0.1f);
                if (Data.当前动画 != "attack")
                {
                    Data.当前动画 = "attack";
                }
            }
        }
        //冷却
        if (攻击冷却 < 攻击冷却_上限)
        {
            攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
        }
    }
    //动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听动画事件监听
    private void 事件监听(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "DEATH":
                //------------------删除
                if (photonView.IsMine)
                {
                    PhotonNetwork.Destroy(gameObject);
                }
                break;
            case "ATTACK":
                if (photonView.IsMine)
                {
                    Sets.发射子弹(gameObject);
                }
                break;
            case "ATTACK_END":
                if (photonView.IsMine)
                {
                    // Returning to stand matters because setting "attack" again while it is
                    // already current would not restart the animation, and the next shot depends
                    // on it.
                    Data.当前动画 = "stand";
                }
                break;
        }
    }
    //PHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPCPHOTON_RPC
    [PunRPC]
    private void 发射子弹()
    {
        if (攻击音效.Count > 0)
        {
            Sets.播放音乐(攻击音效[Random.Range(0, 攻击音效.Count)]);
        }
        // Plain Instantiate makes the projectile local to whichever client runs this method. It
        // spawns 0.1 × 尺寸 ahead in the facing direction.
        Data_投射物属性 投射物属性 = Instantiate(子弹, new Vector2(transform.position.x + 0.1f * Data.尺寸 * Data.方向, transform.position.y), Quaternion.identity).GetComponent<Data_投射物属性>();
        // Both branches store the owner's user id, since on the owner the local player is the
        // owner. The projectile compares this id with the local one so that only one client
        // applies damage.
        if (photonView.IsMine) 
        {
            投射物属性.玩家 = PhotonNetwork.LocalPlayer.UserId;
        }
        else
        {
            投射物属性.玩家 = photonView.Owner.UserId;
        }
        // The projectile flies 0.3 × 尺寸 above the unit's height, and its attack is scaled by
        // 倍数_攻击力.
        投射物属性.高度 = Data.高度 + 0.3f * Data.尺寸;
        投射物属性.生命值上限 = 子弹生命值;
        投射物属性.生命值 = 子弹生命值;
        投射物属性.攻击力 = 攻击力 * Data.倍数_攻击力;
        投射物属性.尺寸 = Data.尺寸;
        投射物属性.阵营 = Data.阵营;
        投射物属性.方向 = Data.方向;
        投射物属性.攻击类型_武器类型 = 攻击类型_武器类型;
        投射物属性.攻击类型_伤害类型 = 攻击类型_伤害类型;
        投射物属性.移动速度 = 8;
    }
    //判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标判断目标
    private bool 判断_目标条件(GameObject Obj)
    {
        // Uses the melee checks plus a facing test. Facing right (方向 > 0) rejects targets to the
        // left; otherwise targets to the right are rejected. A target at the same x passes either
        // way.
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
            //在攻击范围
            if (Mathf.Abs(单位属性.transform.position.x - transform.position.x) > 攻击范围)
            {
                return false;
            }
            //方向正确
            if (Data.方向 > 0)
            {
                if (单位属性.transform.position.x < Data.transform.position.x)
                {
                    return false;
                }
            }
            else
            {
                if (单位属性.transform.position.x > Data.transform.position.x)
                {
                    return false;
                }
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
        // Any unit passes when there is no target yet. Otherwise it must be strictly closer, so
        // ties keep the earlier unit.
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
