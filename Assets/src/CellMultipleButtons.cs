/*
 * Binds a list of button descriptions to a fixed pool of ExtendedButton components in a horizontal
 * row and reports the row's size to the grid. Data arrives through the public SetValue(CellData,
 * RowData), which stores the row and the cast data and then runs the private SetValue. Start and
 * RefreshButton run that same private method, so every path reapplies the whole model. Pool
 * buttons past the model's count, or marked invisible, are hidden and lose their click handler.
 * CalculateWidth and CalculateHeight read only buttons active in the hierarchy, so they reflect
 * the last bind.
 */
using Assets.Scripts.UIElements;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CellMultipleButtons : Cell
{
    /// <summary>
    /// Pool the model is mapped onto by index; entries of associatedData.Buttons past its count are
    /// never shown.
    /// </summary>
    public List<ExtendedButton> buttonControllers;
    public CellDataMultipleButtons associatedData;

    public CellMultipleButtons() : base() { }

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
        // With no buttons the cell collapses: both custom sizes become zero, each pooled button is
        // hidden without a click handler, and the cell's own GameObject is deactivated, which is
        // why the other branch reactivates it first.
        if (associatedData.Buttons == null || associatedData.Buttons.Count == 0)
        {
            this.CustomHeight = 0;
            this.CustomWidth = 0;
            foreach (var button in buttonControllers)
            {
                button.gameObject.SetActive(false);
                button.LeftClick = null;
            }
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
            this.CustomWidth = 0;
            // Button i shows model entry i; pool slots with no matching entry fall to the final
            // else and are hidden.
            for (int i = 0; i < buttonControllers.Count; i++)
            {
                ExtendedButton currBtn = buttonControllers[i];
                if (associatedData != null && associatedData.Buttons.Count > i)
                {
                    CellDataMultipleButtons.ButtonInformations currModel = associatedData.Buttons[i];
                    // An invisible entry keeps its slot, so later entries do not shift into it,
                    // and it adds nothing to CustomWidth.
                    if (!currModel.IsVisible)
                    {
                        currBtn.gameObject.SetActive(false);
                        currBtn.LeftClick = null;
                        continue;
                    }
                    currBtn.Tag = currModel;
                    // Handlers are cleared first and then set when the model supplies one, so a
                    // reused button keeps no handler from an earlier bind.
                    currBtn.LeftClick = null;
                    currBtn.MouseEnter = null;
                    currBtn.MouseLeave = null;
                    if (currModel.onClick != null)
                    {
                        currBtn.LeftClick = currModel.onClick;
                    }
                    if (currModel.onMouseEnter != null)
                    {
                        currBtn.MouseEnter = currModel.onMouseEnter;
                    }
                    if (currModel.onMouseLeave != null)
                    {
                        currBtn.MouseLeave = currModel.onMouseLeave;
                    }

                    currBtn.gameObject.SetActive(true);
                    currBtn.buttonType = currModel.typeButton;
                    currBtn.SetColors();
                    currBtn.SetText(currModel.content);
                    currBtn.Tooltip = currModel.tooltip;
                    currBtn.widthButtonType = currModel.sizeTypeWidth;
                    currBtn.widthButton = currModel.customWidth;
                    currBtn.heightButtonType = currModel.sizeTypeWidth;
                    currBtn.heightButton = currModel.customHeight;
                    // The optional sprite and texture slots are only touched when the button has
                    // them; a model without an image hides the slot, so no image from a previous
                    // bind stays visible.
                    if (currBtn.SpriteButton != null)
                    {
                        if (currModel.SpriteButton != null)
                        {
                            currBtn.SpriteButton.gameObject.SetActive(true);
                            currBtn.SpriteButton.sprite = currModel.SpriteButton;
                        }
                        else
                        {
                            currBtn.SpriteButton.gameObject.SetActive(false);
                        }
                    }
                    if (currBtn.ImageButton != null)
                    {
                        if (currModel.ImageButton != null)
                        {
                            currBtn.ImageButton.gameObject.SetActive(true);
                            currBtn.ImageButton.texture = currModel.ImageButton;
                        }
                        else
                        {
                            currBtn.ImageButton.gameObject.SetActive(false);
                        }
                    }
                    // CustomWidth is summed over visible buttons and is reset at the start of
                    // this branch, so each call to SetValue or RefreshButton recomputes the
                    // total.
                    this.CustomWidth += currModel.customWidth;
                    currBtn.FontSize = currModel.fontSize;
                    this.CustomHeight = this.CustomHeight;
                    currBtn.RefreshSize();
                }
                else
                {
                    currBtn.gameObject.SetActive(false);
                    currBtn.LeftClick = null;
                }
            }
        }
    }

    public void RefreshButton()
    {
        this.SetValue();
    }

    public override void OnResolutionChanged(double newWidth, double newHeight)
    {
    }

    /// <summary>
    /// Width is the left and right margins, plus layout spacing between active buttons, plus
    /// CustomWidth when positive or else the summed rect widths of active buttons. Example: margins
    /// 4 and 4, spacing 10 and three active buttons 50, 60 and 70 wide with CustomWidth 0 give 8 +
    /// 20 + 180 = 208; with CustomWidth 150 they give 178. With no active button and CustomWidth 0
    /// the result is the margins alone.
    /// </summary>
    public override float CalculateWidth()
    {
        Thickness currentMargin = Thickness.GetThicknessFromMargin(associatedData.Margin);
        HorizontalLayoutGroup layout = this.GetComponent<HorizontalLayoutGroup>();
        // activeInHierarchy is false for every button while the cell's own GameObject is inactive,
        // so a collapsed cell counts no buttons.
        var activeControllers = buttonControllers.Where(u => u.gameObject.activeInHierarchy);
        return currentMargin.Left + currentMargin.Right + (activeControllers.Count() > 1 ? layout.spacing * (activeControllers.Count() - 1) : 0) + (CustomWidth > 0 ? CustomWidth : activeControllers.Count() > 0 ? activeControllers.Sum(u => (u.transform as RectTransform).rect.width) : 0);
    }

    /// <summary>
    /// Height is the top and bottom margins plus CustomHeight when positive, otherwise the tallest
    /// active button's rect height; the buttons sit side by side, so their heights are not summed.
    /// </summary>
    public override float CalculateHeight()
    {
        Thickness currentMargin = Thickness.GetThicknessFromMargin(associatedData.Margin);
        var activeControllers = buttonControllers.Where(u => u.gameObject.activeInHierarchy);
        return currentMargin.Top + currentMargin.Bottom + (CustomHeight > 0 ? CustomHeight : activeControllers.Count() > 0 ? activeControllers.Max(u => (u.transform as RectTransform).rect.height) : 0);
    }

    public override void SetValue(CellData cellData, RowData parentRow)
    {
        this.parentRow = parentRow;
        // The cast throws InvalidCastException when the grid passes another CellData type.
        this.associatedData = (CellDataMultipleButtons)cellData;
        this.SetValue();
    }

    public override string ToString()
    {
        // Gives the number of model buttons as text, or the type name when no data or list is
        // bound.
        return this.associatedData != null && this.associatedData.Buttons != null ? this.associatedData.Buttons.Count.ToString() : this.GetType().ToString();
    }

    public override void SetSize(float cellWidth, float cellHeight)
    {
        Thickness currentMargin = Thickness.GetThicknessFromMargin(associatedData.Margin);

        // Only the buttons are resized; the cell size arguments are not passed on to them.
        foreach (var controller in buttonControllers)
        {
            controller.RefreshSize();
        }
    }

    public override string ClassName
    {
        get
        {
            return "CellMultipleButtons";
        }
    }
}
