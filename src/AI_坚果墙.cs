/*
 * Drives an armature that has no attack step. Each frame it picks shell and mouth display frames
 * from the health fraction, swaps armour frames while armour remains, sets animation speed and
 * draw order, and has the owner destroy the object once 生命值 is zero. Data.临界点 and Data.防具临界点
 * record the current band, so slot frames are only rewritten when the band changes.
 */
using Photon.Pun;
using UnityEngine;
using DragonBones;

public class AI_坚果墙 : MonoBehaviourPun
{
    public Data_单位属性 Data;

    public string 播放动画;

    private void Start()
    {
        Data.当前动画 = "stand";
    }

    private void Update()
    {
        临界点();
        动画配置();
        动画速度();
        动画深度();

    }

    private void 临界点()
    {
        // Four bands of 生命值_上限: at least 75%, 50–75%, 25–50% and below 25%. With 上限 4000 and 生命值
        // 1500 (37.5%), band 3 sets shell frame 2 and mouth frame 1.
        if (Data.生命值 >= Data.生命值_上限 * 0.75f && Data.临界点 != 1)
        {
            Data.临界点 = 1;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 0;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 0;
        }
        if (Data.生命值 >= Data.生命值_上限 * 0.5f && Data.生命值 < Data.生命值_上限 * 0.75f && Data.临界点 != 2)
        {
            Data.临界点 = 2;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 1;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
        }
        if (Data.生命值 >= Data.生命值_上限 * 0.25f && Data.生命值 < Data.生命值_上限 * 0.5f && Data.临界点 != 3)
        {
            Data.临界点 = 3;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 2;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
        }
        if (Data.生命值 < Data.生命值_上限 * 0.25f && Data.临界点 != 4)
        {
            Data.临界点 = 4;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 3;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 2;
        }

        // Armour uses three bands split at 66% and 33% of 防具生命值_上限.
        if (Data.防具类型 == 单位类型_防具.盔甲)
        {
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                Data.防具临界点 = 1;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = 0;
            }
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点 = 2;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = 1;
            }
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = 2;
            }
            // At zero armour, band 3 is applied first in the same pass and then overridden here:
            // displayIndex -1 hides the slot, and setting the type to 无 keeps this block from
            // running again.
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                Data.防具临界点 = -1;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;
            }
        }

        // Only the owner calls PhotonNetwork.Destroy, which removes the networked object for every
        // client.
        if (Data.生命值 <= 0 && photonView.IsMine)
        {
            PhotonNetwork.Destroy(gameObject);
        }

    }

    private void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            Data.Data_Arm.animation.FadeIn(播放动画);
        }
    }

    private void 动画速度()
    {
        switch (播放动画)
        {
            case "attack":
                // Speed is 全局速度 × the state's own speed × GameSpeed; names other than attack or
                // stand leave timeScale unchanged.
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }

    private void 动画深度()
    {
        // Sort order falls as y rises, so lower units draw on top; 层级序号 offsets units at the same
        // height.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 100) + Data.层级序号;
    }

    private void 事件监听(string type, EventObject eventObject)
    {
    }
}
