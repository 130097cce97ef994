/*
 * Sets sends bullet, damage and status requests to a unit, either locally when Photon runs offline
 * or as RPCs to all clients, and plays one-shot clips; Data_单位属性 holds a unit's stats and receives
 * those calls. Each frame the unit first resets its speeds and colour slots, adding the damaged
 * flash while 状态_受到伤害 is positive. It then applies facing and size to its scale, places the
 * armature 高度 above itself and eases the armature meshes toward a blended tint. Damage lowers
 * armour first, and the rest lowers 生命值, clamped between zero and 生命值_上限.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using Photon.Pun;

using UnityEngine.UI;

using Photon.Chat.UtilityScripts;



#region  设定
    public class Sets//方法集
    {
        public static void 发射子弹(GameObject 发射单位)
        {
            // Offline, SendMessage calls the named method on every component of the object and
            // ignores a missing receiver; online, the same name goes out as an RPC to all clients,
            // so the object needs a PhotonView.
            if (PhotonNetwork.OfflineMode)
            {
                发射单位.SendMessage("发射子弹", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                发射单位.GetPhotonView().RPC("发射子弹", RpcTarget.All);
            }
        }
        public static void 伤害(GameObject 攻击者, GameObject 被攻击者, float 伤害值, 攻击类型_伤害 攻击类型伤害, 攻击类型_武器 攻击类型武器)
        {
            if (PhotonNetwork.OfflineMode)
            {
                被攻击者.SendMessage("输入_伤害", 伤害值, SendMessageOptions.DontRequireReceiver);
                // SendMessage has already run 输入_伤害 by this point, so the check reads the armour
                // left after the hit: a hit that breaks the armour plays the body sound.
                if(被攻击者.GetComponent<Data_单位属性>().防具生命值 > 0)
                {
                    被攻击者.SendMessage("输入_受伤音效_防具", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    被攻击者.SendMessage("输入_受伤音效_本体", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                被攻击者.GetPhotonView().RPC("输入_伤害", RpcTarget.All, 伤害值);
                if (被攻击者.GetComponent<Data_单位属性>().防具生命值 > 0)
                {
                    被攻击者.GetPhotonView().RPC("输入_受伤音效_防具", RpcTarget.All);
                }
                else
                {
                    被攻击者.GetPhotonView().RPC("输入_受伤音效_本体", RpcTarget.All);
                }
            }
        }
        public static void 状态(GameObject 被施加者, 单位类型_状态 状态类型, float 状态时间)
        {
            if (PhotonNetwork.OfflineMode)
            {
                被施加者.GetComponent<Data_单位属性>().输入_状态((int)状态类型, 状态时间);
            }
            else
            {
                被施加者.GetPhotonView().RPC("输入_状态", RpcTarget.All, (int)状态类型, 状态时间);
            }
        }
        public static void 播放音乐(AudioClip 音效)
        {
            // Each call makes its own temporary object with an AudioSource, so overlapping sounds
            // don't cut each other off, and the object is destroyed after the clip's length in
            // seconds.
            GameObject playSound = new GameObject();//创建物体
            AudioSource audioSource = playSound.AddComponent<AudioSource>();//添加组件
            audioSource.clip = 音效;//添加音效
            audioSource.Play();//播放
            Object.Destroy(playSound, 音效.length);
        }
    }
#endregion
//---------------------------------------------------------------------------->【类】


//单位属性系统
public class Data_单位属性 : MonoBehaviourPun
{  
    //游戏速度
    public float 全局速度 = 1;//时间流速
    public float 移动速度 = 1;//移动速度
    public float 攻击速度 = 1;//攻击速度

    //体型基础属性
    public float 方向 = 1;//-1/1
    public float 尺寸 = 1;//1=(正常，100%)
    public int 体型 = 1;//1/2/3

    //基础属性设定
    public DragonBones.UnityArmatureComponent Data_Arm;//素材
    public float 生命值_临界点;//生命值变为图片状态的节点
    public float 生命值_上限 = 0;

    public float 生命值 = 0;
    public float 防具生命值_上限 = 0;
    public float 防具生命值 = 0;
    public int 临界点;
    public int 防具临界点;

    public 单位类型_防具 防具类型;
    public string 当前动画;
    public int 层级序号 = 0;//添加于游戏内，用于排序位置
    public int 编号;//所在路线 1-6
    public int 阵营 = 1;//1-a 2-b
    public float 高度 = 0;
    public float X体积;//体积
    public float Y体积;//体积

    public GameObject 目标;

    public 单位类型_碰撞 单位类型_碰撞类型;

    public 单位类型_生物 单位类型_生物类型;

    public List<单位类型_标签> 单位类型_标签类型 = new List<单位类型_标签>();

    public float 倍数_攻击力 = 1;

    //状态_参数
    public Color[] 颜色 = { Color.white, Color.white, Color.white, Color.white };//0.本体damaged 1.本体冰冻 2.防具buff 3.防具debuff
    public Color 当前颜色 = Color.white;

    /// <summary>
    /// Remaining time of the damaged flash; 设定_状态 counts it down by frame time times GameSpeed, and
    /// 输入_状态 only ever raises it.
    /// </summary>
    public float 状态_受到伤害 = 0;//1：原版max值0.3

    public bool 无敌;//无敌状态，不扣血，不受控制
    public bool 无法移动;
    public bool 无法攻击;
    public bool 无法被检测;//无法被炸弹类检测，如樱桃炸弹之类无法在地底找到
    public bool 无法阻挡子弹;//无法阻挡子弹，飞行单位设置为true

    public bool 是占据格子的建筑物;

    public bool 是南瓜罩类植物;

    public List<AudioClip> 受伤音效_防具 = new List<AudioClip>();//音乐片段库
    public List<AudioClip> 受伤音效_本体 = new List<AudioClip>();//音乐片段库


    //被生成后执行
    private void Start()
    {

    }

    //每秒60次循环
    private void Update()
    {
        设定_状态();
        设定_图像();
    }

    //状态设定
    private void 设定_状态()
    {
        //全局速度
        全局速度 = 1;
        // Speeds and all four colour slots return to defaults every frame, so a slowdown or tint
        // lasts only while something sets it again each frame; in this method only the damaged
        // flash, which sets 颜色[0] to 5,5,5, is reapplied.
        移动速度 = 1;

        //颜色状态 归为 默认
        颜色[0] = new Color(1f, 1f, 1f);//|本体
        颜色[1] = new Color(1f, 1f, 1f);
        颜色[2] = new Color(1f, 1f, 1f);//|防具
        颜色[3] = new Color(1f, 1f, 1f);

        //攻击后颜色 执行
        if (状态_受到伤害 > 0)
        {
            //状态 Damaged
            颜色[0] = new Color(5f, 5f, 5f);
            //光量 随时间降低
            状态_受到伤害 -= Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }

    //渲染相关设置
    private void 设定_图像()
    {
        //图像方向修改
        this.transform.localScale = new Vector3(方向 * 尺寸, 尺寸, 1);
        //转移Arm位置
        Data_Arm.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + 高度);

        //渲染状态颜色
        Color TGTColor = Color.Lerp(Color.Lerp(颜色[0], 颜色[1], 0.5f), Color.Lerp(颜色[2], 颜色[3], 0.5f), 0.5f);
        // Worked example: during the flash 颜色[0] is 5,5,5 and the rest are white, so the body pair
        // averages 3, the armour pair 1, and the target is 2,2,2. 当前颜色 then covers a tenth of the
        // remaining gap each frame, so the tint fades in and out instead of jumping.
        当前颜色 = Color.Lerp(当前颜色, TGTColor, 0.1f);

        //获取子物体并设定状态颜色
        for (int slot = 0; slot < Data_Arm.transform.childCount; slot++)
        {
            // Every direct child of the armature must carry a MeshRenderer; Renderer.material
            // gives each renderer its own material instance, so tinting one unit leaves others
            // unchanged.
            Data_Arm.transform.GetChild(slot).GetComponent<MeshRenderer>().material.color = 当前颜色;
        }
    }

    //自定义方法
    //减少生命值
    [PunRPC]
    public void 输入_伤害(float 伤害值)
    {
        //生命值/防具值判定
        if (防具生命值 > 0)//有防具
        {
            // The test is strictly greater: armour 100 against 80 damage leaves 20 armour and no
            // loss of 生命值; armour 50 against 80 empties the armour and passes 30 on; equal values
            // empty the armour and pass 0 on.
            if(防具生命值 > 伤害值)
            {
                防具生命值 -= 伤害值;
                伤害值 = 0;
            }
            else
            {
                伤害值 -= 防具生命值;
                防具生命值 = 0;
            }
        }
        //不管有没有防具，生命值都会掉
        生命值 -= 伤害值;

        if (生命值 < 0)
        {
            生命值 = 0;
        }
        if (生命值 > 生命值_上限)
        {
            生命值 = 生命值_上限;
        }
    }

    //施加状态
    [PunRPC]
    public void 输入_状态(int 状态类型, float 状态时间)
    {
        switch ((单位类型_状态)状态类型)
        {
            case 单位类型_状态.受到伤害:
                // A new duration can only extend the flash, never shorten it; status values with
                // no case here are ignored.
                if (状态_受到伤害 < 状态时间)
                {
                    状态_受到伤害 = 状态时间;
                }
                break;
        }
    }

    //受伤音效_防具
    [PunRPC]
    public void 输入_受伤音效_防具()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
        // can be picked; an empty list plays nothing.
        if (受伤音效_防具.Count > 0)
        {
            Sets.播放音乐(受伤音效_防具[Random.Range(0, 受伤音效_防具.Count)]);
        }
    }
    [PunRPC]
    public void 输入_受伤音效_本体()
    {
        if (受伤音效_本体.Count > 0)
        {
            Sets.播放音乐(受伤音效_本体[Random.Range(0, 受伤音效_本体.Count)]);
        }
    }
}
