/*
 * A sun pickup that always spins. Until picked up, it moves by its speeds, slowing by the decay
 * rates, until it reaches Y底线, where it is held. The mouse coming within 0.25 world units picks it
 * up without a click. When a sun display exists, picking plays a random sound, adds 阳光值 to the UI
 * count once, then eases the sun toward the display and destroys it on arrival.
 */
using System.Collections.Generic;
using UnityEngine;

using Photon.Pun;

//阳光系统
public class UI_阳光 : MonoBehaviour
{
    public int 阳光值 = 25;
    public bool 拾取;

    public SpriteRenderer 阳光核心;
    public SpriteRenderer 阳光;

    public float X速度;
    public float Y速度;

    public float X速度衰减;
    public float Y速度衰减;

    public float Y底线;
    //----------------------------------》用于音乐片段

    //用于拾取声音
    public List<AudioClip> 拾取音效 = new List<AudioClip>();//音乐片段库


    void Start()
    {

    }

    void Update()
    {
        移动();
    }

    private void 移动()
    {
        //图案旋转
        阳光.transform.Rotate(new Vector3(0, 0, 1) * 80 * Time.deltaTime * Find.Data游戏管理器().GameSpeed, Space.World);//旋转


        if (拾取)//拾取
        {
            if(Find.Data游戏UI().阳光显示框)
            {
                // The display's transform position is treated as a screen point; each frame the
                // sun covers 8% of the remaining distance.
                transform.position = Vector2.Lerp(this.transform.position, Camera.main.ScreenToWorldPoint(Find.Data游戏UI().阳光显示框.transform.position), 0.08f);
            }
            if (Vector2.Distance(this.transform.position, Camera.main.ScreenToWorldPoint(Find.Data游戏UI().阳光显示框.transform.position)) < 0.25f)
            {
                Destroy(this.gameObject);
            }
        }
        else//未拾取
        {
            //拾取判定           
            if (Vector2.Distance(this.transform.position, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0))) < 0.25f)
            {
                拾取阳光();
            }

            if (transform.position.y > Y底线)
            {
                transform.Translate(new Vector2(X速度, Y速度) * Time.deltaTime * Find.Data游戏管理器().GameSpeed, Space.World);//移动

                // Worked case: X速度 0.03 with a step of 0.05 drops to -0.02, the second test lifts
                // it back to 0.03, and the snap then sets 0, so small speeds stop instead of
                // flipping sign.
                if (X速度衰减 > 0)
                {
                    if (X速度 > 0)
                    {
                        X速度 -= X速度衰减 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
                    }
                    if (X速度 < 0)
                    {
                        X速度 += X速度衰减 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
                    }
                    if (Mathf.Abs(X速度) <= X速度衰减 * Time.deltaTime * Find.Data游戏管理器().GameSpeed)
                    {
                        X速度 = 0;
                    }
                }
                if (Y速度衰减 > 0)
                {
                    // Y speed keeps falling with no floor; the descent ends only at Y底线.
                    Y速度 -= Y速度衰减 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
                }
            }
            if (transform.position.y < Y底线)
            {
                transform.position = new Vector2(transform.position.x, Y底线);
            }
        }




    }

    //UI相关
    //拾取阳光
    public void 拾取阳光()
    {

        //确认符合拾取条件处理
        if (拾取 == false)
        {
            if (拾取音效.Count > 0)
            {
                Sets.播放音乐(拾取音效[Random.Range(0, 拾取音效.Count)]);
            }

            if (Find.Data游戏UI().阳光显示框)
            {
                拾取 = true;
                Find.Data游戏UI().阳光值 = (int.Parse(Find.Data游戏UI().阳光值) + this.阳光值).ToString();
            }
            else
            {
                // Without a display, the sun is removed across the network and adds nothing.
                PhotonNetwork.Destroy(this.gameObject);
            }
        }
    }
}
