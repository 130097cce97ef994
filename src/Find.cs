/*
 * Static lookups used across the game: the manager and UI components are found by tag on every
 * call, with nothing cached, and Data单位集 copies one of the manager's six unit lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Find//查找方法集
{
    //获取游戏管理器的脚本
    public static Data_游戏管理器 Data游戏管理器()
    {
        // An active object tagged 游戏管理器 must exist, or GetComponent is called on null.
        return GameObject.FindGameObjectWithTag("游戏管理器").GetComponent<Data_游戏管理器>();
    }
    //获取游戏UI的脚本
    public static Data_游戏UI Data游戏UI()
    {
        return GameObject.FindGameObjectWithTag("游戏UI").GetComponent<Data_游戏UI>();
    }
    //获取指定群体中的单位组 不分阵营
    public static List<GameObject> Data单位集(int 编号)
    {
        // Returns a fresh list, so callers can change it without touching the manager's lists; a
        // number outside 1 to 6 gives an empty list.
        List<GameObject> 单位组 = new List<GameObject>();

        //判定归属队群是
        switch (编号)
        {
            case 1:
                单位组.AddRange(Data游戏管理器().Obj单位集1);
                break;
            case 2:
                单位组.AddRange(Data游戏管理器().Obj单位集2);
                break;
            case 3:
                单位组.AddRange(Data游戏管理器().Obj单位集3);
                break;
            case 4:
                单位组.AddRange(Data游戏管理器().Obj单位集4);
                break;
            case 5:
                单位组.AddRange(Data游戏管理器().Obj单位集5);
                break;
            case 6:
                单位组.AddRange(Data游戏管理器().Obj单位集6);
                break;
        }

        return 单位组;
    }
}
