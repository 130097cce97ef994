/*
 * A grid cell that places the selected card's unit. 点击 acts only for a 种植类 card with a unit set
 * that passes 条件判断. It then plays a random placement sound, spawns the unit over the network just
 * below the cell, copies the card's facing and side onto it, restarts the card's cooldown, takes
 * the price from the sun count and clears the selection. 条件判断 checks the cell type, then looks
 * through the units listed under this cell's 编号 for live buildings that overlap the cell.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using Photon.Pun;


//地图格子系统
public class UI_地图格子 : MonoBehaviourPun
{
    public Image 主体图像;

    //位置
    public int 编号;//所在路线，用来检索该路线的单位

    //类型
    public 地图格子类型 类型;

    void Start()
    {
        //初始化为空
        主体图像.color = new Color(1, 1, 1, 0);
    }

    void Update()
    {

    }

    //点击时检测条件（选卡状态，类型符合）
    public void 点击()
    {
        if (Find.Data游戏UI().当前选择卡牌)
        {
            if(Find.Data游戏UI().当前选择卡牌.类型 == 卡牌类型.种植类 && 条件判断() && Find.Data游戏UI().当前选择卡牌.生成单位)
            {
                //播放音效、
                List<AudioClip> 音效 = Find.Data游戏UI().当前选择卡牌.放置音效;
                if (音效.Count > 0)
                {
                    Sets.播放音乐(音效[Random.Range(0, 音效.Count)]);
                }

                UI_卡牌框 DataCard = Find.Data游戏UI().当前选择卡牌;//获取当前选择卡牌

                //生成1的单位
                GameObject newUnitA;
                // PhotonNetwork.Instantiate takes the prefab's name, so the prefab must be
                // resolvable by that name; the unit appears 0.25 below the cell centre.
                newUnitA = PhotonNetwork.Instantiate(DataCard.生成单位.name, new Vector2(this.transform.position.x, this.transform.position.y - 0.25f), Quaternion.identity, 0);

                //新单位数值更新
                Data_单位属性 newUnitData = newUnitA.GetComponent<Data_单位属性>();
                if (newUnitData != null)
                {
                    newUnitData.方向 = DataCard.方向;
                    newUnitData.阵营 = DataCard.阵营;
                }

                //重置卡牌
                DataCard.被点击 = false;
                DataCard.冷却时间 = 0;

                //阳光减少
                Find.Data游戏UI().阳光值 = (int.Parse(Find.Data游戏UI().阳光值) - DataCard.价格).ToString();
                Find.Data游戏UI().当前选择卡牌 = null;
            }
        }
    }

    //条件判断
    private bool 条件判断()
    {
        if (Find.Data游戏UI().当前选择卡牌)
        {
            UI_卡牌框 UI_Card = Find.Data游戏UI().当前选择卡牌;

            //获取相关群体
            List<GameObject> UnitGroup = Find.Data单位集(this.编号);

            //判定种植条件
            if (!UI_Card.种植在任意格子上)//种植在特定格子
            {
                // When 种植在草地上 is false, the cell type is not checked at all.
                if(UI_Card.种植在草地上 && this.类型 != 地图格子类型.草地)
                {
                    return false;
                }
            }

            //群体内判定
            for (int slot = 0; slot < UnitGroup.Count; slot++)
            {
                //判定是否在当前格子
                if (目标判断_占格单位(UnitGroup[slot]))
                {
                    Data_单位属性 UnitData = UnitGroup[slot].GetComponent<Data_单位属性>();
                    
                    // Worked cases with an occupant: a normal card (both flags true, not a
                    // container) is refused unless the occupant is 是南瓜罩类植物, and a container card
                    // is refused on a 是南瓜罩类植物 occupant. With 种植在空格子上 false, occupants never block.
                    if (UI_Card.种植在空格子上)//只放一个植物
                    {
                        if (UI_Card.种植在容器植物上 && !UnitData.是南瓜罩类植物)//种在了非容器类物体上
                        {
                            return false;
                        }
                        if (UI_Card.容器植物 && UnitData.是南瓜罩类植物)//容器类植物种在了容器类植物上
                        {
                            return false;
                        }
                    }
                }
            }
        }


        return true;
    }


    //判断函数
    //占格单位判定 不可使用Obj无效
    private bool 目标判断_占格单位(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 目标属性 = Obj.GetComponent<Data_单位属性>();

            //距离坐标点越近则（越前并且别X>dX>X）判定为目标
            if (目标属性.生命值 > 0)
            {
                if (目标属性.是占据格子的建筑物)
                {
                    if (Mathf.Abs(目标属性.transform.position.x - this.transform.position.x) < (0.5f + 目标属性.X体积))
                    {
                        if (Mathf.Abs(目标属性.transform.position.y - this.transform.position.y) < (0.5f + 目标属性.Y体积))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
}
