/*
 * Lets the player pick one of eleven languages through the I2 Localization SetLanguage component
 * on the same object. Each button handler writes a fixed language name into SetLanguage._Language,
 * applies it, and stores it in GamePoorManager.LanguageSetting. Start applies the stored setting
 * and then hides the panel. ShowPanel opens the panel and the close button hides it again.
 */
using UnityEngine;
using I2.Loc;

public class LanguageSettingPanel : MonoBehaviour {

    /// <summary>
    /// GetComponent in Awake needs SetLanguage on this same GameObject. Every handler and
    /// ResetSetedlanguage go through it.
    /// </summary>
    SetLanguage setLanguageMono;

    private UIButton CN_Btn;
    private UIButton EN_Btn;
    private UIButton IT_Btn;
    private UIButton ES_Btn;
    private UIButton FR_Btn;
    private UIButton PT_Btn;
    private UIButton NL_Btn;
    private UIButton DT_Btn;
    private UIButton RU_Btn;
    private UIButton JP_Btn;
    private UIButton TR_Btn;
    private UIButton closeBtn;
    private UILabel languageTitle;

    private void Awake()
    {
        // The child paths are fixed. If one is renamed, Find returns null and Awake throws at
        // GetComponent.
        CN_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-CN").GetComponent<UIButton>();
        EN_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-EN").GetComponent<UIButton>();
        IT_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-IT").GetComponent<UIButton>();
        ES_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-ES").GetComponent<UIButton>();
        FR_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-FR").GetComponent<UIButton>();
        PT_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-PT").GetComponent<UIButton>();
        NL_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-NL").GetComponent<UIButton>();
        DT_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-DT").GetComponent<UIButton>();
        RU_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-RU").GetComponent<UIButton>();
        JP_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-JP").GetComponent<UIButton>();
        TR_Btn = transform.Find("Dialog-LanguageSetting/Grid/Button-TR").GetComponent<UIButton>();
        closeBtn = transform.Find("Dialog-LanguageSetting/Button-Close").GetComponent<UIButton>();
        setLanguageMono = GetComponent<SetLanguage>();

        languageTitle = transform.Find("Dialog-LanguageSetting/Label-LanguageTitle").GetComponent<UILabel>();

        CN_Btn.onClick.Add(new EventDelegate(OnCNBtnClick));
        EN_Btn.onClick.Add(new EventDelegate(OnEnBtnClick));
        IT_Btn.onClick.Add(new EventDelegate(OnITBtnClick));
        ES_Btn.onClick.Add(new EventDelegate(OnESBtnClick));
        FR_Btn.onClick.Add(new EventDelegate(OnFRBtnClick));
        PT_Btn.onClick.Add(new EventDelegate(OnPTBtnClick));
        NL_Btn.onClick.Add(new EventDelegate(OnNLBtnClick));
        DT_Btn.onClick.Add(new EventDelegate(OnDTBtnClick));
        RU_Btn.onClick.Add(new EventDelegate(OnRUBtnClick));
        JP_Btn.onClick.Add(new EventDelegate(OnJPBtnClick));
        TR_Btn.onClick.Add(new EventDelegate(OnTRBtnClick));

        // Closing only hides the panel. The language chosen last has already been applied and
        // stored by its button.
        closeBtn.onClick.Add(new EventDelegate(HidenPanel));
    }

    private void Start()
    {
        // The stored language is applied before the panel is hidden, so it takes effect even
        // though the panel stays closed.
        ResetSetedlanguage();
        HidenPanel();
    }

    private void ResetSetedlanguage()
    {
        // Whatever string the handlers below stored is fed back here, so the stored value and the
        // names given to ApplyLanguage must stay identical.
        setLanguageMono._Language = GamePoorManager._instance.LanguageSetting;
        setLanguageMono.ApplyLanguage();
    }

    private void OnCNBtnClick()
    {
        // Each handler sets, applies, then stores, and the remaining handlers differ only in the
        // name.
        setLanguageMono._Language = "Chinese";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnEnBtnClick()
    {
        setLanguageMono._Language = "English";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnITBtnClick()
    {
        setLanguageMono._Language = "Italian";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnESBtnClick()
    {
        setLanguageMono._Language = "Spanish";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnFRBtnClick()
    {
        setLanguageMono._Language = "French";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnPTBtnClick()
    {
        setLanguageMono._Language = "Portuguese";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnNLBtnClick()
    {
        setLanguageMono._Language = "Dutch";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnDTBtnClick()
    {
        setLanguageMono._Language = "German";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnRUBtnClick()
    {
        setLanguageMono._Language = "Russian";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnJPBtnClick()
    {
        setLanguageMono._Language = "Japanese";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    private void OnTRBtnClick()
    {
        // Unlike the other handlers, this name is written in the language itself. It is stored and
        // reapplied the same way.
        setLanguageMono._Language = "Türkçe";
        setLanguageMono.ApplyLanguage();
        GamePoorManager._instance.LanguageSetting = setLanguageMono._Language;
    }

    public void ShowPanel()
    {
        // Start runs once per component, so reopening the panel later does not reapply the
        // language or hide the panel.
        this.gameObject.SetActive(true);
    }

    private void HidenPanel()
    {
        // Deactivating the GameObject hides the dialog and all its buttons. This method is also
        // the close button's handler.
        this.gameObject.SetActive(false);
    }
}
