using UnityEngine;

/// <summary>
/// Draws the boss spin above the guide background (top) or back in its normal place (bottom) by
/// changing its renderer's material render queue.
/// </summary>
public class SpinRenderQueueContro : MonoBehaviour
{
    public int topQueue = 3100;         //引导时在遮罩之上
    public int bottomQueue = 3000;      //平时

    private Renderer spinRenderer;

    public void SetToTop()
    {
        SetRenderQueue(topQueue);
    }

    public void SetToBottom()
    {
        SetRenderQueue(bottomQueue);
    }

    private void SetRenderQueue(int queue)
    {
        // Looked up on first use, so it works before this object's own Awake too.
        if (spinRenderer == null)
        {
            spinRenderer = GetComponent<Renderer>();
        }
        if (spinRenderer != null && spinRenderer.material != null)
        {
            spinRenderer.material.renderQueue = queue;
        }
    }
}
