/*
 * Shows one button per recent game from CellDataLastGames inside a datagrid cell. Start does not
 * load the data, so buttons are set only through SetValue(CellData, RowData). Each button is
 * linked to the game at the same index. Its color, match id and click and hover handlers come from
 * that game and from GameController.This.
 */
using LibMETIER.Matchs;
using LibSVC;
using UnityEngine;
using UnityEngine.UI;

public class CellLastGames : Cell
{
    /// <summary>
    /// Cellule au format Desktop
    /// </summary>
    public ExtendedButton[] buttonGames;
    public HorizontalLayoutGroup layout;
    public CellDataLastGames associatedData;

    void Awake()
    {

    }

    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
    }
    void SetValue()
    {
        for (int i = 0; i < buttonGames.Length; i++)
        {
            // A button whose game is missing, or not visible, is hidden; a null associatedData
            // hides every button.
            if (associatedData != null && associatedData.Games.Length > i && associatedData.Games[i].IsVisible)
            {
                buttonGames[i].LeftClick = GameController.This.afficher_stats_Hyperlink;
                buttonGames[i].MouseEnter = GameController.This.AfficherBulleAideMatchHyperlink;
                buttonGames[i].MouseLeave = GameController.This.CacherBulleAideMatch;

                buttonGames[i].gameObject.SetActive(true);
                buttonGames[i].SpriteButton.color = associatedData.Games[i].ColorGame;
                // The match id is stored in the tag so the shared click and hover handlers know
                // which game to show.
                buttonGames[i].Tag = associatedData.Games[i].IdMatch;
            }
            else
            {
                buttonGames[i].gameObject.SetActive(false);
            }
        }
    }

    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }

    public override float CalculateWidth()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Counts every button, hidden ones too, and adds spacing once per button: 5 buttons 20
        // wide with spacing 2, padding 3+3 and no margins give 116.
        return margins.Left + margins.Right + (layout.spacing * buttonGames.Length) + (buttonGames.Length > 0 ? (buttonGames.Length * buttonGames[0].widthButton) : 0f) + layout.padding.left + layout.padding.right;
    }

    public override float CalculateHeight()
    {
        Thickness margins = Thickness.GetThicknessFromMargin(associatedData.Margin);
        // Height is taken from the first button, plus padding and margins; with no buttons only
        // those remain.
        return margins.Top + margins.Bottom + ((buttonGames.Length > 0 ? buttonGames[0].heightButton : 0f)) + layout.padding.top + layout.padding.bottom;
    }

    public override string ToString()
    {
        return "CellLastGames";
    }


    public override void SetSize(float cellWidth, float cellHeight)
    {
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        associatedData = (CellDataLastGames)cellData;

        SetValue();
    }

    public override string ClassName
    {
        get { return "CellLastGames"; }
    }
}
