/*
 * Holds the first-level move speeds as constants. NewPlayer clears the shared experience and money
 * to zero and sets the level to 1.
 */
using UnityEngine;
using System.Numerics;
using LitJson;

public class MainTableDateCtrl : MonoBehaviour {
    private MainTableDateCtrl _ins = null;

    public const float FirstLevelCustomerMoveSpeed = 5f;
    public const float FirstLevelBarberMoveSpeed = 7.65f;

    void Awake()
    {
        _ins = this;
    }

    void Start()
    {
        
    }

    public void Init()
    {
       
    }

    public void NewPlayer()
    {
        GameDataUtils.CurrentExperence = 0;
        GameDataUtils.CurrentMoney = 0;
        GameDataUtils.LevelNum = 1;
        AddNewBarberInfo();
    }

    public void AddNewBarberInfo()
    {

    }

}
