using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's lawn, stepped at 60 frames a second.</summary>
public static class 场景
{
    public static 草坪 场;

    public static 草坪 新场(string 阳光值 = "1000", bool 离线模式 = true)
    {
        Input.mousePosition = new Vector3();
        场 = 草坪.搭建(阳光值, 离线模式);
        帧();
        return 场;
    }

    public static void 帧(int 次数 = 1)
    {
        for (int i = 0; i < 次数; i++) Scene.Step(1 / 60f);
    }

    public static void 秒(float 秒数) => 帧((int)Math.Round(秒数 * 60));

    public static bool 等到(Func<bool> 条件, float 秒数)
    {
        for (int i = 0; i < 秒数 * 60 && !条件(); i++) 帧();
        return 条件();
    }

    /// <summary>Card then tile, as their buttons call them, with the card's cooldown done.</summary>
    public static Data_单位属性 种植(string 卡名, int 路线, int 列)
    {
        UI_卡牌框 卡 = 场.卡牌[卡名];
        卡.冷却时间 = 卡.冷却时间上限;
        卡.点击();
        场.格子[路线, 列].点击();
        帧();
        return Find.Data单位集(路线).Last().GetComponent<Data_单位属性>();
    }
}
