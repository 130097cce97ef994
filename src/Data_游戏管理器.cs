/*
 * Holds the GameSpeed that other scripts scale their motion by, the offline flag copied into
 * PhotonNetwork.OfflineMode at start, and six unit lists that Find.Data单位集 reads by number 1 to 6.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

using 基础_文字汇总;

//游戏管理器系统
public class Data_游戏管理器 : MonoBehaviourPunCallbacks
{

    public float GameSpeed = 1;//时间流速

    //离线模式
    public bool 离线模式 = false;

    //模型本身集合
    public List<GameObject> Obj单位集1 = new List<GameObject>();
    public List<GameObject> Obj单位集2 = new List<GameObject>();
    public List<GameObject> Obj单位集3 = new List<GameObject>();
    public List<GameObject> Obj单位集4 = new List<GameObject>();
    public List<GameObject> Obj单位集5 = new List<GameObject>();
    public List<GameObject> Obj单位集6 = new List<GameObject>();


    void Start()
    {
        PhotonNetwork.OfflineMode = 离线模式;//设定离线模式
    }

    void Update()
    {

    }
}
