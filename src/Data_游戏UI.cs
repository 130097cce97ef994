/*
 * Holds the sun count as text and the currently selected card, and copies the count into 阳光显示框
 * each frame when one is assigned.
 */
using UnityEngine;

using UnityEngine.UI;

using DragonBones;

//游戏UI系统
public class Data_游戏UI : MonoBehaviour
{
    public string 阳光值;
    public UI_卡牌框 当前选择卡牌;

    public Text 阳光显示框;

    void Start()
    {

    }
    
    void Update()
    {
        显示状态();
    }


    private void 显示状态()
    {
        //阳光
        if (阳光显示框)
        {
            阳光显示框.text = 阳光值;
        }
    }
}
