/*
 * Shows one level cell in three looks: already played, being played, or still to play. Each look
 * is set by changing the sprite name and the size of the sprite and the label. Awake caches the
 * UISprite on this object and the UILabel on the child "Label-Level", so every other method needs
 * Awake to have run first. Callers can call SetToHadPlay, SetToPlaying or SetToWillPlay directly,
 * or assign CellState, which stores the value and then calls the matching method.
 */
using UnityEngine;

/// <summary>
/// Use:挂载于等级格子
/// </summary>
public class LevelCellContro : MonoBehaviour {
    private ELevelCellState cellState;
    private UISprite cellSprite;
    private UILabel cellLevelLabel;

    /// <summary>
    /// Label sizes in pixels: the played and to-play looks use the min pair and the playing look
    /// uses the max pair. Both are cast to int when applied.
    /// </summary>
    private Vector2 minSize=new Vector2(38,24);
    private Vector2 maxSize=new Vector2(76,48);

    private const string playingImagePath = "main_b_link03";
    private const string hadPlayImagePath = "main_b_link02";
    private const string willPlayImagePath = "main_b_link01";

    /// <summary>
    /// Square sprite edge lengths: the playing cell is 60x60, and played and to-play cells are
    /// 45x45.
    /// </summary>
    private const int sizeMinWidth = 45;
    private const int sizeMaxWidth = 60;


    void Awake() {
        cellSprite = transform.GetComponent<UISprite>();
        // Transform.Find returns null when no child has this name, so GetComponent would then
        // throw.
        cellLevelLabel = transform.Find("Label-Level").GetComponent<UILabel>();
    }
	
	/// <summary>
	/// 放大视图
	/// </summary>
	public void DoScaleMax() {
        cellSprite.width = sizeMaxWidth;
        cellSprite.height = sizeMaxWidth;
        cellLevelLabel.width = (int)maxSize.x;
        cellLevelLabel.height = (int)maxSize.y;
    }

	/// <summary>
	/// 最小化视图
	/// </summary>
	public void DoScaleMin() {
        cellSprite.width = sizeMinWidth;
        cellSprite.height = sizeMinWidth;
        cellLevelLabel.width = (int)minSize.x;
        cellLevelLabel.height = (int)minSize.y;
    }

    public void ChangeSpriteToHadPlay() {
        cellSprite.spriteName = hadPlayImagePath;
    }

    public void ChangeSpriteToPlaying() {
        cellSprite.spriteName = playingImagePath;
    }

    public void ChangeSpriteToWillPlay() {
        cellSprite.spriteName = willPlayImagePath;
    }
	
	/// <summary>
	/// 设置关卡数字
	/// </summary>
	/// <param name="levelIndex"></param>
	public void SetLevelIndex(int levelIndex) {
        cellLevelLabel.text = levelIndex.ToString();
    }

    /// <summary>
    /// 设置为玩家已经玩过的关卡
    /// </summary>
    public void SetToHadPlay() {
        ChangeSpriteToHadPlay();
        DoScaleMin();
        // Only the played look sets the label colour to white. The other looks never reset the
        // colour, so a cell that was once played keeps white text afterwards.
        SetHadPlayFontColor();
    }

	/// <summary>
	/// 设置为玩家将要玩的关卡
	/// </summary>
	public void SetToWillPlay() {
        ChangeSpriteToWillPlay();
        DoScaleMin();
    }

	/// <summary>
	/// 设置为玩家正在玩的关卡
	/// </summary>
	public void SetToPlaying() {
        ChangeSpriteToPlaying();
        DoScaleMax();
    }
	
	/// <summary>
	/// 设置玩过关卡的字体颜色
	/// </summary>
	public void SetHadPlayFontColor() {
        cellLevelLabel.color = new Color(1.0f, 1.0f, 1.0f);
    }

	/// <summary>
	/// 获取和设置关卡格子的状态
	/// </summary>
	public ELevelCellState CellState {
        get { return cellState; }
        set {
            cellState = value;
            // A value that matches no case falls to default: it is stored, but the visuals stay
            // unchanged.
            switch (cellState) {
                case ELevelCellState.HadPlay:
                    SetToHadPlay();
                    break;
                case ELevelCellState.Playing:
                    SetToPlaying();
                    break;
                case ELevelCellState.WillPlay:
                    SetToWillPlay();
                    break;
                default:
                    break;
            }
        }
    }

}
