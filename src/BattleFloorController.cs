/*
 * Drives the floor's Animator through the MoveUp and MoveDown triggers, firing MoveUp once when
 * the scene starts.
 */
using UnityEngine;

public class BattleFloorController : MonoBehaviour
{


    private Animator carParentAnimator;
    // Use this for initialization
    void Awake()
    {
        carParentAnimator = GetComponent<Animator>();
    }

    void Start()
    {
        MoveUp();
    }

    public void MoveUp()
    {
        carParentAnimator.SetTrigger("MoveUp");
    }

    public void MoveDown()
    {
        carParentAnimator.SetTrigger("MoveDown");
    }
}
