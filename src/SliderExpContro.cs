/*
 * Drives the level progress bar: a percent label and a bar value, plus a strip of LevelCellContro
 * cells for the current group of five levels, where every fifth level is a boss. Awake caches the
 * bar. Start finds the percent label, the boss sprite and the child cells, so the other methods
 * need Start to have run. SetLevelCellData marks and numbers the cells, and the Hide and Show
 * methods toggle the cells and the boss sprite together.
 */
using UnityEngine;

/// <summary>
/// Use:挂载于游戏中等级进度条
/// </summary>
public class SliderExpContro : MonoBehaviour
{

    private UIProgressBar sliderExp;
    private UILabel percentlabel;
    private UILabel scoreLabel;
    private UISprite bossSprite;

    private LevelCellContro[] levelCellContros;

    void Awake()
    {
        sliderExp = transform.GetComponent<UIProgressBar>();
    }

    void Start()
    {
        percentlabel = transform.Find("Label-PercentValue").GetComponent<UILabel>();
        bossSprite = transform.Find("Sprite-Boss").GetComponent<UISprite>();

        //获取关卡格子
        levelCellContros = GetComponentsInChildren<LevelCellContro>();
    }

    /// <summary>
	/// 更新进度条数值
	/// </summary>
	/// <param name="value"></param>
	public void UpdateSlider(float value)
    {
        if (value == 0)
        {
            percentlabel.text = "0%";
        }
        else
        {
            // The percent is truncated: 0.456 gives 45%.
            int valueInt = (int)(value * 100);
            percentlabel.text = valueInt.ToString() + '%';
        }
        sliderExp.value = value;
    }

    public void SetLevelCellData(int currentIndex)
    {
        // Levels count from 1, so a remainder of 0 means a boss level. For example, 7 gives 2: the
        // cells show 6 as played, 7 as playing, and 8 and 9 as to play. A negative index gives a
        // negative remainder and matches no branch.
        int positionInGroup = currentIndex % 5; //0-4

        if (positionInGroup == 0)
        {
            //此时为Boss关,要显示的格子关卡索引应该是
            //currentIndex 为5的倍数， 又因为currentIndex 由1开始索引所以格子应该从 currentIndex-4 开始显示
            for (int i = 0; i < levelCellContros.Length; i++)
            {
                // On a boss level every cell is marked played. For index 10 the first four are
                // numbered 6 to 9, and the boss itself has no cell.
                levelCellContros[i].SetToHadPlay();
            }
            levelCellContros[0].SetLevelIndex(currentIndex - 4);
            levelCellContros[1].SetLevelIndex(currentIndex - 3);
            levelCellContros[2].SetLevelIndex(currentIndex - 2);
            levelCellContros[3].SetLevelIndex(currentIndex - 1);
        }
        else if (positionInGroup == 1)
        {
            levelCellContros[0].SetToPlaying();
            levelCellContros[1].SetToWillPlay();
            levelCellContros[2].SetToWillPlay();
            levelCellContros[3].SetToWillPlay();

            levelCellContros[0].SetLevelIndex((currentIndex));
            levelCellContros[1].SetLevelIndex((currentIndex + 1));
            levelCellContros[2].SetLevelIndex((currentIndex + 2));
            levelCellContros[3].SetLevelIndex((currentIndex + 3));
        }
        else if (positionInGroup == 2)
        {
            levelCellContros[0].SetToHadPlay();
            levelCellContros[1].SetToPlaying();
            levelCellContros[2].SetToWillPlay();
            levelCellContros[3].SetToWillPlay();

            levelCellContros[0].SetLevelIndex((currentIndex - 1));
            levelCellContros[1].SetLevelIndex((currentIndex));
            levelCellContros[2].SetLevelIndex((currentIndex + 1));
            levelCellContros[3].SetLevelIndex((currentIndex + 2));
        }
        else if (positionInGroup == 3)
        {
            levelCellContros[0].SetToHadPlay();
            levelCellContros[1].SetToHadPlay();
            levelCellContros[2].SetToPlaying();
            levelCellContros[3].SetToWillPlay();


            levelCellContros[0].SetLevelIndex((currentIndex - 2));
            levelCellContros[1].SetLevelIndex((currentIndex - 1));
            levelCellContros[2].SetLevelIndex((currentIndex));
            levelCellContros[3].SetLevelIndex((currentIndex + 1));
        }
        else if (positionInGroup == 4)
        {
            levelCellContros[0].SetToHadPlay();
            levelCellContros[1].SetToHadPlay();
            levelCellContros[2].SetToHadPlay();
            levelCellContros[3].SetToPlaying();

            levelCellContros[0].SetLevelIndex((currentIndex - 3));
            levelCellContros[1].SetLevelIndex((currentIndex - 2));
            levelCellContros[2].SetLevelIndex((currentIndex - 1));
            levelCellContros[3].SetLevelIndex((currentIndex));
        }
    }

    /// <summary>
    /// 隐藏等级进度条所有元素
    /// </summary>
    public void HidenAllElemes()
    {
        // Works only on the cells collected in Start.
        for (int i = 0; i < levelCellContros.Length; i++)
        {
            levelCellContros[i].gameObject.SetActive(false);
        }
        bossSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示等级条所有元素
    /// </summary>
    public void ShowAllElemes()
    {
        for (int i = 0; i < levelCellContros.Length; i++)
        {
            levelCellContros[i].gameObject.SetActive(true);
        }
        bossSprite.gameObject.SetActive(true);
    }

}
