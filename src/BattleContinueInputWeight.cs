/*
 * A tap area that starts disabled and, once EnableInput turns on its 2D collider, loads the scene
 * at build index 1 when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleContinueInputWeight : MonoBehaviour
{

    private BoxCollider2D boxCollider;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        boxCollider.enabled = false;
    }


    public void EnableInput()
    {
        boxCollider.enabled = true;
    }

    private void OnMouseDown()
    {
        SceneManager.LoadScene(1);
    }

}
