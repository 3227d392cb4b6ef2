/*
 * Eight anchor positions for an arrow: four sides and four corners.
 */
using UnityEngine;

public enum ArrowPosition {  Left, Right,Top, Bottom, BottomLeft,BottomRight, TopLeft, TopRight }
