/*
 * Makes a copy of the highlight object under this guide panel and pulses it. Clicks on the copy
 * are passed on to the click handler that the original held when Start ran.
 */
using UnityEngine;
using DG.Tweening;

public class PanelGuide : MonoBehaviour
{
    public GameObject highlight;

    UIEventListener.VoidDelegate callback;

    void Start()
    {
        moveHighlight();
    }

    void moveHighlight()
    {
        // The copy first gets the original's parent and local transform. The Transform.parent
        // setter keeps world position, so after it moves under this transform the copy sits
        // exactly over the original.
        GameObject highlightCopy =Instantiate(highlight);
        highlightCopy.transform.parent = highlight.transform.parent;
        highlightCopy.transform.localPosition = highlight.transform.localPosition;
        highlightCopy.transform.localRotation = highlight.transform.localRotation;
        highlightCopy.transform.localScale = highlight.transform.localScale;

        highlightCopy.transform.parent = transform;

        // Scales to 1.1 over 0.2 s. A loop count of -1 repeats forever, and with the default
        // Restart loop type each cycle snaps back to the start scale.
        highlightCopy.transform.DOScale(new Vector3(1.1f,1.1f,1.1f), 0.2f).SetLoops(-1);

        UIButton btn = highlightCopy.GetComponent<UIButton>();
        UIButton highlightButton = highlight.GetComponent<UIButton>();

        // The delegate is read only once. Handlers added to the original later are not forwarded.
        callback = UIEventListener.Get(highlightButton.gameObject).onClick;

        UIEventListener.Get(btn.gameObject).onClick += onCopyBtnClick;


    }

    public void onCopyBtnClick(GameObject go)
    {
        print("onCopyBtnClick!");
        if(callback!=null)
        {
            callback(go);
        }
    }
}
