/*
 * Shows a UI item as locked (clock sprite visible, background dimmed to half grey) or unlocked
 * (clock hidden, full colour). Awake must find both child sprites before Lock or UnLock runs.
 */
using UnityEngine;

public class BackThemItem : MonoBehaviour {

    private UISprite backSprite;

    private UISprite clockSprite;

    /// <summary>
    /// Starts true, but no locked look is applied until Lock is called.
    /// </summary>
    private bool isLocked = true;

    void Awake () {
        this.backSprite = this.transform.Find("Sprite-Back").GetComponent<UISprite>();
        this.clockSprite = this.transform.Find("Sprite-Clock").GetComponent<UISprite>();
    }

    public void Lock()
    {
        this.clockSprite.gameObject.SetActive(true);
        this.backSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        this.isLocked = true;
    }

    public void UnLock()
    {
        this.clockSprite.gameObject.SetActive(false);
        this.backSprite.color = new Color(1f, 1f, 1f, 1.0f);
        this.isLocked = false;
    }
    
    public bool IsLocked {
        get {
            return this.isLocked;
        }
        // Sets only the flag and leaves both sprites unchanged; Lock and UnLock update the sprites
        // too.
        set {
            this.isLocked = value;
        }
    }

}
