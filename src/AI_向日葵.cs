/*
 * Keeps a DragonBones armature in step with the shared Data record each frame: it fades in
 * whichever animation Data.当前动画 names, scales playback speed and sets draw order from vertical
 * position. On the owning client it also fills an attack cooldown. When the cooldown is full it
 * switches to "attack", and the armature's "ATTACK" frame event spawns the 子弹 prefab carrying 阳光值
 * with random launch speeds. "ATTACK_END" returns to "stand". The owner destroys the object over
 * the network when 生命值 reaches zero or a "DEATH" event fires.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using DragonBones;

public class AI_向日葵 : MonoBehaviourPun
{
    public Data_单位属性 Data;

    public string 播放动画;
    public GameObject 子弹;

    public List<AudioClip> 攻击音效 = new List<AudioClip>();

    public int 阳光值 = 25;

    public float 攻击冷却_上限 = 1.1f;
    public float 攻击冷却 = 1.1f;

    private void Start()
    {
        Data.当前动画 = "stand";
        // The listener is attached here so the armature's frame events (ATTACK, ATTACK_END, DEATH)
        // reach 事件监听.
        Data.Data_Arm.AddDBEventListener("frameEvent", 事件监听);
    }

    private void Update()
    {
        临界点();
        动画配置();
        动画速度();
        动画深度();

        // Only the owning client runs the cooldown and triggers attacks; other clients follow
        // Data.当前动画.
        if (photonView.IsMine && Data.生命值 > 0)
        {
            攻击();
        }
    }

    private void 临界点()
    {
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
                // Speed is the product of three factors, e.g. 全局速度 1 × 攻击速度 1.5 × GameSpeed 2
                // plays at 3×; any other animation name keeps its last timeScale.
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }

    private void 动画深度()
    {
        // Lower units draw in front: y = 1.23 gives -123 plus 层级序号, and the int cast truncates
        // toward zero.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 100) + Data.层级序号;
    }

    private void 攻击()
    {
        if (攻击冷却 < 攻击冷却_上限)
        {
            // Fills at the same combined rate that scales the attack animation.
            攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
        }

        if (Data.无法攻击 == false && 攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点)
        {
            // Restarting between -0.1 and 0.1 means the next attack needs 1.0 to 1.2 units of
            // scaled time when the limit is 1.1, so attacks do not fire in lockstep.
            攻击冷却 = Random.Range(-0.1f, 0.1f);

            if (Data.当前动画 != "attack")
            {
                Data.当前动画 = "attack";
            }
        }
    }

    private void 事件监听(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "DEATH":
                {
                    if (photonView.IsMine)
                    {
                        PhotonNetwork.Destroy(gameObject);
                    }
                }
                break;
            case "ATTACK":
                {
                    if (photonView.IsMine)
                    {
                        if (子弹 != null && photonView.IsMine)
                        {
                            // Spawns 0.6 × 尺寸 above the unit, e.g. 1.2 units up when 尺寸 is 2.
                            UI_阳光 阳光 = Instantiate(子弹, new Vector2(transform.position.x, transform.position.y + 0.6f * Data.尺寸), Quaternion.identity).GetComponent<UI_阳光>();
                            阳光.阳光值 = 阳光值;
                            阳光.Y底线 = transform.position.y;
                            阳光.Y速度 = Random.Range(2.0f, 4.0f);
                            阳光.Y速度衰减 = 8;
                            阳光.X速度 = Random.Range(-1.5f, 1.5f);
                            // Upward speed is 2 to 4 and sideways speed is ±1.5; X速度衰减 is twice
                            // X速度, so both share the same sign.
                            阳光.X速度衰减 = 阳光.X速度 * 2;
                        }
                    }
                }
                break;
            case "ATTACK_END":
                {
                    if (photonView.IsMine)
                    {
                        Data.当前动画 = "stand";
                    }
                }
                break;
        }
    }
}
