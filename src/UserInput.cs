using UnityEngine;

/// <summary>
/// Touch state for the car, read from the mouse (one finger) when asked, so it does not depend on
/// script order. Sits on the object tagged "Input"; while its BoxCollider2D is off (e.g. under the
/// offline-coin panel) there is no input.
/// </summary>
public class UserInput : MonoBehaviour
{
    private BoxCollider2D boxCollider;

    //按住
    public bool isTouched { get { return CanInput() && Input.GetMouseButton(0); } }
    //按下的那一帧
    public bool isClickDown { get { return CanInput() && Input.GetMouseButtonDown(0); } }
    //松开的那一帧
    public bool isClickUp { get { return CanInput() && Input.GetMouseButtonUp(0); } }
    //触摸点的世界坐标
    public Vector2 currentPos { get { return Camera.main.ScreenToWorldPoint(Input.mousePosition); } }

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    private bool CanInput()
    {
        return boxCollider == null || boxCollider.enabled;
    }
}
