//游戏类型枚举 只含代码用到的成员
public enum 攻击类型_伤害 { }
public enum 攻击类型_武器 { 直线投射物 }
/// <summary>
/// 搭建 gives the 路障 zombie prefab 单位类型_防具.路障 and 370 armour points.
/// </summary>
public enum 单位类型_防具 { 无, 盔甲, 路障, 铁桶 }
public enum 单位类型_碰撞 { 平面, 飘浮 }
public enum 单位类型_生物 { }
public enum 单位类型_标签 { }
public enum 单位类型_状态 { 受到伤害 }
public enum 卡牌类型 { 种植类 }
public enum 地图格子类型 { 草地 }

namespace 基础_文字汇总 { }
