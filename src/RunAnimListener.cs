/*
 * Animation event receivers that set the GameStart driving direction flag.
 */
using UnityEngine;

public class RunAnimListener : MonoBehaviour
{
    
    public void WillMoveLeft()
    {
        GamePoorManager.isMovingLeft = true;
    }

    public void  WillMoveRight()
    {
        GamePoorManager.isMovingLeft = false;
    }
}
