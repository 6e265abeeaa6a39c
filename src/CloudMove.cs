/*
 * Drifts the object by a random ±5 units over 10–25 s, chaining a fresh random tween each time one
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class CloudMove : MonoBehaviour
{
    private void Start()
    {
        PingPongMove();
    }

    public void PingPongMove()
    {
       transform.DOMoveX(transform.position.x + Random.Range(-5f, 5f), Random.Range(10f, 25f)).SetEase(Ease.Linear).onComplete += PingPongMove;
    }
}
