/*
 * Named margin kinds for layout: generic sides, spacing between controls, text offsets,
 * separators, datagrid parts and the game window's left margin.
 */
using UnityEngine;

public enum MarginTypes
{
    Default,
    Custom,
    Margin,
    MarginTop,
    MarginLeft,
    MarginLeftTop,
    MarginRight,
    MarginBottom,
    MarginVertical,
    MarginHorizontal,
    MarginEcartControlsSmall,
    MarginEcartControls,

    /// <summary>
    /// Text margins, including a negative top offset.
    /// </summary>
    MarginTopText,
    MarginTopTextNegative,

    MarginLeftControls,
    MarginRightControls,
    MarginBottomControls,

    MarginTextVertical,
    MarginTextVerticalSwitched,
    MarginTextVerticalVerySmall,
   MarginTextVerticalSmall,
    MarginTextHorizontal,
    MarginTextHorizontalSmall,

    /// <summary>
    /// These repeat MarginSeparatorType's names, with MarginSeparatorVertical added.
    /// </summary>
    MarginSeparator,
    MarginSeparatorRight,
    MarginSeparatorVertical,
    MarginSeparatorInPage,
    MarginSeparatorPopUp,
    MarginSeparatorHorizontal,
    MarginSeparatorHorizontalPopup,
    MarginSeparatorHorizontalRight,
    
    /// <summary>
    /// Margins for datagrid separators, cells and columns.
    /// </summary>
    MarginSeparatorDatagrid,
    MarginCellDatagrid,
    MarginColumnDatagrid,

    MarginLeftWindowGame,
}
