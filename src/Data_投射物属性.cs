/*
 * Keeps a projectile's stats and, at start and every frame, sets its armature's draw order from
 * its y position, applies facing and size to its scale, and holds the armature 高度 above the
 * object.
 */
using UnityEngine;
using DragonBones;


//投射物属性系统
public class Data_投射物属性 : MonoBehaviour
{
    public float 攻击力 = 100;
    public float 生命值上限 = 0;
    public float 生命值 = 0;
    public 攻击类型_伤害 攻击类型_伤害类型;//物理/穿刺
    public 攻击类型_武器 攻击类型_武器类型;//单体/范围

    public GameObject 目标;
    public Vector2 目标点;

    public DragonBones.UnityArmatureComponent Data_Arm;
    public string 玩家;
    public int 阵营;
    public float 高度 = 0;
    public float 方向 = 1;//-1/1
    public float 尺寸 = 1;//1=(正常，100%)
    public bool 可以被反弹 = false;
    public float 移动速度 = 0;

    public Vector2 移动方向 = new Vector2(0, 0);//用于移动

    public float Y底线;//触地后最低高度，如黄油

    //被生成后执行
    void Start()
    {
        动画深度();
        方向切换();
    }

    //每秒60次循环
    void Update()
    {
        动画深度();
        方向切换();
    }
    //动画显示
    private void 动画深度()
    {
        // Lower objects draw in front: y = 2 gives order 800, and y = -1 gives 1100.
        Data_Arm.sortingOrder = -(int)(this.transform.position.y * 100) + 1000;
    }
    //动画显示
    private void 方向切换()
    {
        //方向切换
        this.transform.localScale = new Vector3(方向 * 尺寸, 尺寸, 1);
        //转移Arm位置
        Data_Arm.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + 高度);
    }
}
