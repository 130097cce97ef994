/*
 * A card slot: each frame it redraws its icon, price, cooldown bar and overlays, and advances its
 * cooldown by frame time times GameSpeed. 点击 toggles selection. A card is selected only when it
 * has a unit to spawn, has cooled down, and the sun count covers its price. Selecting it clears
 * 被点击 on every card tagged 卡牌框 and stores it as Data_游戏UI.当前选择卡牌. Placing through UI_地图格子 later
 * resets its selection and cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using Photon.Pun;

//卡牌框系统
public class UI_卡牌框 : MonoBehaviourPun
{
    public Sprite 显示图片;
    public GameObject 生成单位;

    public int 价格;

    public float 冷却时间;//随时间增加，等于冷却时间上限时激活
    public float 冷却时间上限;

    public bool 立即使用;
    public bool 选卡阶段卡牌;

    public bool 被点击;
    //----------------------------------》用于分开各种卡牌

    public 卡牌类型 类型;
    
    public int 方向 = 1;
    public int 阵营 = 1;

    //对格子的放置条件
    public bool 种植在任意格子上 = false;//对格子来说只是使用卡牌
    public bool 种植在草地上 = true;
    public bool 种植在空格子上 = true;
    public bool 种植在容器植物上 = true;
    public bool 容器植物 = false;

    //用于地块放置声音
    public List<AudioClip> 放置音效 = new List<AudioClip>();//音乐片段库

    //组件设定
    public Image 显示图片组件;
    public Image 冷却覆盖组件;
    public Image 冷却进度条组件;
    public Image 点击覆盖组件;
    public Image 价格覆盖组件;

    public Text 价格文字组件;
    public Text 价格文字组件_阴影;


    void Start()
    {

    }

    void Update()
    {
        状态刷新();
    }

    //卡牌显示有关
    private void 状态刷新()
    {
        //显示图标设定
        if (显示图片组件)
        {
            if (显示图片)
            {
                显示图片组件.sprite = 显示图片;
                显示图片组件.color = new Color(1, 1, 1, 1);
            }
            else
            {
                显示图片组件.color = new Color(1, 1, 1, 0);
            }
        }
        
        if (价格文字组件)
        {
            价格文字组件.text = 价格.ToString();
        }
        if (价格文字组件_阴影)
        {
            价格文字组件_阴影.text = 价格.ToString();
        }
        if (冷却进度条组件)
        {
            // The bar shows the remaining share, so 3 of 10 seconds done gives 0.7; once 冷却时间
            // passes the limit the value drops below zero and Image clamps the fill to 0.
            冷却进度条组件.fillAmount = 1 - 冷却时间 / 冷却时间上限;
        }

        // Cooldown stops advancing only after it exceeds the limit, so it settles slightly above
        // 冷却时间上限, which still meets the >= test in 点击.
        if (冷却时间 <= 冷却时间上限)//冷却中
        {
            if (冷却覆盖组件)
            {
                冷却覆盖组件.color = new Color(0, 0, 0, 0.25f);
            }
            冷却时间 += Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
        else//完成
        {
            if (冷却覆盖组件)
            {
                冷却覆盖组件.color = new Color(0, 0, 0, 0f);
            }
        }


        if (被点击)//被点击
        {
            if (点击覆盖组件)
            {
                点击覆盖组件.color = new Color(0, 0, 0, 0.5f);
            }
        }
        else
        {
            if (点击覆盖组件)
            {
                点击覆盖组件.color = new Color(0, 0, 0, 0f);
            }
        }

        // 阳光值 must hold an integer string; it is parsed again every frame.
        if (int.Parse(Find.Data游戏UI().阳光值) >= 价格)//足够价格时，显示正常
        {
            if (价格文字组件)
            {
                价格文字组件.color = new Color(1, 1, 1);
            }
            if (价格覆盖组件)
            {
                价格覆盖组件.color = new Color(0, 0, 0, 0);
            }
        }
        else
        {
            if (价格文字组件)
            {
                价格文字组件.color = new Color(1, 0, 0);
            }
            if (价格覆盖组件)
            {
                价格覆盖组件.color = new Color(0, 0, 0, 0.5f);
            }
        }
    }

    public void 点击()
    {
        if (被点击)
        {
            // During the selection phase, clicking a selected card leaves it selected.
            if (选卡阶段卡牌)//选择环节中
            {
                
            }
            else
            {
                被点击 = false;
                Find.Data游戏UI().当前选择卡牌 = null;
            }
        }
        else//满足条件
        {
            if (生成单位 && 冷却时间 >= 冷却时间上限 && int.Parse(Find.Data游戏UI().阳光值) >= 价格)
            {
                //取消所有被选中的卡牌
                GameObject[] UI_cards = GameObject.FindGameObjectsWithTag("卡牌框");
                // The loop also clears this card's own flag, which is set again just below.
                if(UI_cards.Length > 0)
                {
                    for (int slot = 0; slot < UI_cards.Length; slot++)
                    {
                        UI_卡牌框 Data_Card = UI_cards[slot].GetComponent<UI_卡牌框>();
                        if (Data_Card)
                        {
                            Data_Card.被点击 = false;
                        }
                    }
                }
                
                被点击 = true;
                Find.Data游戏UI().当前选择卡牌 = this;
            }
        }
    }

}
