/*
 * Trigger for one map lane. A unit entering it is tagged with the lane number, added to the
 * matching unit list on the game manager, and given a draw-order index. Leaving removes the unit
 * from that list.
 */
using System.Collections.Generic;
using UnityEngine;
public class Collider地图路线碰撞 : MonoBehaviour
{
    [Header("设置")]
    public int 编号 = 1;
    private void Start()
    {
    }
    private void Update()
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A unit keeps the last lane number it was given. A number outside 1 to 6 sets only 编号 and
        // joins no list.
        collision.GetComponent<Data_单位属性>().编号 = 编号;
        switch (编号)
        {
            default:
                break;

            case 1:
                Find.Data游戏管理器().Obj单位集1.Add(collision.gameObject);
                // 层级序号 is the list size after adding, so the first unit gets 1 and the second 2.
                // Values are not renumbered on exit: if the first of two units leaves and a third
                // enters, the third also gets 2.
                collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集1.Count;
                break;
            case 2:
                Find.Data游戏管理器().Obj单位集2.Add(collision.gameObject);
                collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集2.Count;
                break;
            case 3:
                Find.Data游戏管理器().Obj单位集3.Add(collision.gameObject);
                collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集3.Count;
                break;
            case 4:
                Find.Data游戏管理器().Obj单位集4.Add(collision.gameObject);
                collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集4.Count;
                break;
            case 5:
                Find.Data游戏管理器().Obj单位集5.Add(collision.gameObject);
                collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集5.Count;
                break;
            case 6:
                Find.Data游戏管理器().Obj单位集6.Add(collision.gameObject);
                collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集6.Count;
                break;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Exit only removes the unit from the list; its 编号 and 层级序号 stay as they were.
        switch (编号)
        {
            default:
                break;
            case 1:
                Find.Data游戏管理器().Obj单位集1.Remove(collision.gameObject);
                break;
            case 2:
                Find.Data游戏管理器().Obj单位集2.Remove(collision.gameObject);
                break;
            case 3:
                Find.Data游戏管理器().Obj单位集3.Remove(collision.gameObject);
                break;
            case 4:
                Find.Data游戏管理器().Obj单位集4.Remove(collision.gameObject);
                break;
            case 5:
                Find.Data游戏管理器().Obj单位集5.Remove(collision.gameObject);
                break;
            case 6:
                Find.Data游戏管理器().Obj单位集6.Remove(collision.gameObject);
                break;
        }
    }
}
