/*
 * Shows a player's state through a StatePlayerController, handing it the bound player and
 * player-game objects. Each bind copies the data's custom size onto the cell; when both dimensions
 * are positive the controller gets that size at once, otherwise SetSize later sizes it to the
 * cell's inner area. Width and height are the controller's own plus the margins.
 */
using Assets.Scripts.UIElements;
using LibTRANSVERSE.Helper;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CellState : Cell
{
    public StatePlayerController statePlayerController;
    public CellDataState associatedData;

    public CellState() : base() { }

    void Awake()
    {
    }

    void Start()
    {
        if (parentDatagrid != null && parentDatagrid.gameController != null && parentDatagrid.gameController.StylesResources != null)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
        SetValue();
    }

    void SetValue()
    {
        statePlayerController.ObjetJoueurMatch = associatedData.playerGame;
        statePlayerController.ObjetJoueur = associatedData.player;
        CustomHeight = associatedData.CustomHeight;
        CustomWidth = associatedData.CustomWidth;

        if (CustomWidth > 0 && CustomHeight > 0)
        {
            statePlayerController.SetwantedSize(CustomWidth, CustomHeight);
        }
    }

    public void RefreshState()
    {
        SetValue();
    }

    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }

    public override float CalculateWidth()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thicknessChar.Left + thicknessChar.Right + statePlayerController.GetWidth();
    }

    public override float CalculateHeight()
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);
        return thicknessChar.Top + thicknessChar.Bottom + statePlayerController.GetHeight();
    }
    
    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        this.associatedData = (CellDataState)cellData;
        this.SetValue();
    }

    public override string ToString()
    {
        // Identifies the cell by the player's EtatCivil.IdJoueur when a player is bound, falling
        // back to the type name.
        return this.associatedData != null && this.associatedData.player != null ? this.associatedData.player.EtatCivil.IdJoueur.ToString() : this.GetType().ToString();
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness thicknessChar = Thickness.GetThicknessFromMargin(associatedData.Margin);

        // With both custom dimensions nonzero, the size set during binding is kept and the cell
        // size is ignored.
        if(CustomHeight != 0 && CustomWidth != 0)
        {
        }
        else
        {
            // Example: a 200 by 50 cell with margins of 5 on every side asks the controller for
            // 190 by 40.
            statePlayerController.SetwantedSize(cellWidth - thicknessChar.Left - thicknessChar.Right, cellHeight - thicknessChar.Top - thicknessChar.Bottom);
        }
    }

    public override string ClassName
    {
        get
        {
            return "CellState";
        }
    }
}
