/*
 * Base class for UI panels. In Awake it tags descendant widgets by name suffix: "_N" objects get
 * UIBehaviour and "_C" objects get UISubManager. Later helpers look a widget up through
 * UIManager.instance by this panel's transform name and the widget name, then forward to its
 * UIBehaviour. Every helper does nothing, or returns null or 0, when the widget or its behaviour
 * is missing. OnDestroy unregisters the panel by the same name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIBase : MonoBehaviour
{
    //初始化对象的时候自动给按钮、滑动条组件添加"UIBehaviour"脚本
    void Awake()
    {
        // GetComponentsInChildren includes this object itself but skips inactive children, so
        // widgets inactive at Awake get no component.
        Transform[] behaviourObjs = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < behaviourObjs.Length; i++)
        {
            //要处理蛙运动UI对象，以"_N"结尾的对象命名
            if (behaviourObjs[i].name.EndsWith("_N"))
            {
                behaviourObjs[i].gameObject.AddComponent<UIBehaviour>();
            }
            //蛙运动子面板的UI对象，以"_C"结尾的对象命名
            else if (behaviourObjs[i].name.EndsWith("_C"))
            {
                behaviourObjs[i].gameObject.AddComponent<UISubManager>();
            }
        }
    }
    //获取当前面板的组件UIBehaviour
    //输入组件名字，返回组件对象gameObject
    public GameObject GetWeightObject(string weightName)
    {
        return UIManager.instance.GetWightObj(transform.name, weightName);
    }

    public UIBehaviour GetBehaviour(string weightName)
    {
        GameObject obj = GetWeightObject(weightName);
        // Unity's bool conversion treats a destroyed GameObject as false, so destroyed widgets
        // fall through to null.
        if (obj)
        {
            return obj.GetComponent<UIBehaviour>();
        }
        return null;
    }
    //添加按钮组件监听器
    public void AddButtonListener(string weightName, UnityAction action)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.AddButtonListener(action);
        }
    }
    //修改Unity原生UI文本内容
    public void ChangeTextContent(string weightName, string textToChange)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.ChangeTextContent(textToChange);
        }
    }
    //添加滑动条数值变化监听
    public void AddSliderValueChangeListener(string weightName, UnityAction<float> action)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.AddSliderValueChangeListener(action);
        }
    }
    //设置图层
    public void SetOrder(string weightName, int order)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.SetOrder(order);
        }
    }
    //获取某个面板组件控件的图层
    public int GetOrder(string weightName)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            return uib.GetOrder();
        }
        // A missing widget yields 0, which cannot be told apart from a real order of 0.
        return 0;
    }
    /// <summary>
    /// 点击响应则把图层放到最上层
    /// </summary>
    public void SetTopestOrder(string weightName)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.SetTopestOrder();
        }
    }
    public void SetLowstOrder(string weightName)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.SetLowstOrder();
        }
    }
    //拖动面板的响应
    public void AddDrag(string weightName, UnityAction<BaseEventData> action)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.AddDragInterface(action);
        }
    }
    public void AddBeginDrag(string weightName, UnityAction<BaseEventData> action)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.AddBeginDragInterface(action);
        }
    }
    public void AddPointClick(string weightName, UnityAction<BaseEventData> action)
    {
        UIBehaviour uib = GetBehaviour(weightName);
        if (uib)
        {
            uib.AddPointClickInterface(action);
        }
    }
    /// <summary>
    /// Unregisters by the current transform name, so the panel's name must match what was used when
    /// it was registered.
    /// </summary>
    void OnDestroy()
    {
        UIManager.instance.UnRegistPanel(transform.name);
    }
}
