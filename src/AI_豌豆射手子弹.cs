/*
 * Moves a projectile along its facing direction and hits suitable units whose triggers it enters,
 * using settings filled in by the shooter. Only the client whose user id matches Data.玩家 applies
 * damage, while every client plays the hit sound and counts down the projectile's HP. At 0 it
 * stops, plays zd_death and destroys itself when that animation completes.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using Photon.Pun;
public class AI_豌豆射手子弹 : MonoBehaviour
{
    [Header("设置")]
    public Data_投射物属性 Data;
    [Header("Unity")]
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    void Start()
    {
        Data.Data_Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
        Data.Data_Arm.animation.Play("zd_stand");
        // The idle animation is frozen at timeScale 0. That way COMPLETE, which destroys the
        // object, comes only from zd_death, started on the last hit.
        Data.Data_Arm.animation.timeScale = 0;
    }
    void Update()
    {
        移动();
    }

    private void 移动()
    {
        if (Data.生命值 > 0)
        {
            transform.Translate(new Vector2(Data.方向, 0) * Data.移动速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed);
        }
    }
    private void 动画结束(string type, EventObject eventObject)
    {
        Destroy(gameObject);
    }
    private bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 单位属性 = Obj.GetComponent<Data_单位属性>();
            //阵营以及生命
            if (单位属性.阵营 == Data.阵营 || 单位属性.生命值 <= 0)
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0 && 判断_目标条件(collision.transform.parent.gameObject))
        {
            // The hit unit's data is read from the parent of the trigger collider.
            Data_单位属性 单位属性 = collision.transform.parent.GetComponent<Data_单位属性>();
            if (攻击音效.Count > 0)
            {
                Sets.播放音乐(攻击音效[Random.Range(0, 攻击音效.Count)]);
            }
            if (collision.transform.parent.gameObject.GetPhotonView() != null && PhotonNetwork.LocalPlayer.UserId == Data.玩家)
            {
                Sets.伤害(gameObject, 单位属性.gameObject, Data.攻击力, Data.攻击类型_伤害类型, Data.攻击类型_武器类型);
                Sets.状态(单位属性.gameObject, 单位类型_状态.受到伤害, 0.25f);
            }
            if (单位属性.无法阻挡子弹 == false)
            {
                // A unit with 无法阻挡子弹 set lets the projectile pass without using up its HP.
                Data.生命值--;
            }
            if (Data.生命值 <= 0)
            {
                Data.Data_Arm.animation.timeScale = 1;
                Data.Data_Arm.animation.Play("zd_death");
            }
        }
    }
}
