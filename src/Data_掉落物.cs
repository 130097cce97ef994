/*
 * Animates a dropped sprite: it spins in a random direction, falls under a steady pull, bounces
 * off the line 落点Y with shrinking fixed upward speeds, and comes to rest while a shadow tracks it
 * just below that line. After four seconds it fades out over about a second and destroys its whole
 * object.
 */
using UnityEngine;

public class Data_掉落物 : MonoBehaviour
{
    public Transform 影子;//自身/影子
    public Transform 掉落物;

    public float 落点Y;//掉落点

    public float X速度;
    public float Y速度;

    public float 旋转速度;

    public int 落地次数 = 0;//落地1-2次为半弹性碰撞 其余为非弹性碰撞

    float 时间 = 4;

    public float 透明度 = 1;

    void Start()
    {
        // The int range returns 0 or 1 to pick the spin direction; the float ranges give 200 to
        // 300 degrees per second either way.
        switch (Random.Range(0, 2))
        {
            case 0:
                旋转速度 = Random.Range(200f, 300f);
                break;
            case 1:
                旋转速度 = Random.Range(-200f, -300f);
                break;
        }
        
    }

    void Update()
    {
        生命周期();
        动画深度();
        移动();
        落地();
        影子位置();
    }

    private void 落地()
    {
        if (掉落物.position.y < 落点Y)
        {
            掉落物.position = new Vector2(掉落物.position.x, 落点Y);

            // Landings set a fixed upward speed of 2, then 0.5, then 0.2; from the fourth landing
            // on no case matches, so the sprite is only held on 落点Y.
            switch (落地次数)
            {
                case 0:
                    Y速度 = 2;//y1
                    落地次数 += 1;
                    break;
                case 1:
                    Y速度 = 0.5f;//y2
                    落地次数 += 1;
                    break;
                case 2:
                    Y速度 = 0.2f;//y3
                    落地次数 += 1;
                    break;
            }
        }
    }

    private void 影子位置()
    {
        影子.position = new Vector2(掉落物.position.x, 落点Y-0.1f);
    }

    private void 移动()
    {
        //单向速度处理
        Y速度 -= Time.deltaTime * 8 * Find.Data游戏管理器().GameSpeed;
        // X speed and spin shrink by a share of their value each frame, so they approach zero
        // without exactly reaching it.
        X速度 = Mathf.Lerp(X速度, 0, Time.deltaTime * 2 * Find.Data游戏管理器().GameSpeed);

        //旋转速度处理
        旋转速度 = Mathf.Lerp(旋转速度, 0, Time.deltaTime * 3 * Find.Data游戏管理器().GameSpeed);

        掉落物.Translate(new Vector2(X速度, Y速度) * Time.deltaTime * Find.Data游戏管理器().GameSpeed, Space.World);//移动
        掉落物.Rotate(new Vector3(0, 0, 1) * 旋转速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed, Space.World);//旋转
    }

    private void 生命周期()
    {
        if (时间 < 0)
        {
            if (透明度 < 0)
            {
                Destroy(this.gameObject);
            }
            else
            {
                透明度 -= Time.deltaTime;
                掉落物.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 透明度);
            }
        }
        else
        {
            时间 -= Time.deltaTime;
        }
    }

    private void 动画深度()
    {
        // Depth uses the root object's y rather than the falling sprite's, so the order stays
        // fixed while it bounces.
        掉落物.GetComponent<SpriteRenderer>().sortingOrder = -(int)(this.transform.position.y * 100) + 200;
    }
}
