using System;
using UnityEngine;

/// <summary>
/// Base class for the cell data, a cell data can be the association to a data of almost any kind,
/// a game object associated with the cell, and other attributes
/// </summary>
public class CellData : IComparable
{
    /// <summary>
    /// The parent row
    /// </summary>
    public RowData parentRow;

    /// <summary>
    /// The game object associated
    /// </summary>
    public Cell gameObjectAssociated = null;

    /// <summary>
    /// The margin relative to the containing row, it allows for an additional layer of positioning
    /// </summary>
    public MarginTypes Margin;

    /// <summary>
    /// Compare the cells using there content, depends on the type of the value it tests
    /// </summary>
    /// <param name="sortValue1"></param>
    /// <param name="sortValue2"></param>
    /// <returns></returns>
    protected static int CompareCells(object sortValue1, object sortValue2)
    {
        try
        {
            // A null sortValue1 throws here and the pair compares as equal (0) after the error is
            // logged.
            Type t = sortValue1.GetType();
            if (t == typeof(string))
            {
                return Convert.ToString(sortValue1).CompareTo(Convert.ToString(sortValue2));
            }
            // Every integer type is compared through Int32, so an Int64 outside the Int32 range
            // throws, is logged, and compares as equal.
            if (t == typeof(int) || t == typeof(Int16) || t == typeof(Int64) || t == typeof(Byte))
            {
                return Convert.ToInt32(sortValue1).CompareTo(Convert.ToInt32(sortValue2));
            }
            if (t == typeof(float))
            {
                return Convert.ToSingle(sortValue1).CompareTo(Convert.ToSingle(sortValue2));
            }
            if (t == typeof(double))
            {
                return Convert.ToDouble(sortValue1).CompareTo(Convert.ToDouble(sortValue2));
            }
            if (t == typeof(decimal))
            {
                return Convert.ToDecimal(sortValue1).CompareTo(Convert.ToDecimal(sortValue2));
            }
            if (t == typeof(DateTime))
            {
                return Convert.ToDateTime(sortValue1).CompareTo(Convert.ToDateTime(sortValue2));
            }
            // Types not listed here always compare equal, so their order is left to the sort.
            return 0;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            return 0;
        }
    }


    public virtual int CompareTo(object obj)
    {
        // The base claims every cell is smaller than any other. Sortable cell data overrides this.
        return -1;
    }

    /// <summary>
    /// Test if this cell matches the filter
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public virtual bool MatchingFilter(string text)
    {
        return false;
    }

    /// <summary>
    /// Unselect the cell
    /// </summary>
    public void UnSelect()
    {
        if (gameObjectAssociated != null)
        {
            gameObjectAssociated.UnSelect();
        }
    }

    /// <summary>
    /// Select the cell
    /// </summary>
    public void Select()
    {
        if (gameObjectAssociated != null)
        {
            gameObjectAssociated.Select();
        }
    }

    /// <summary>
    /// Executed when the resolution of the screen changes
    /// </summary>
    /// <param name="newWidth"></param>
    /// <param name="newHeight"></param>
    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (gameObjectAssociated != null)
        {
            gameObjectAssociated.OnResolutionChanged(newWidth, newHeight);
        }
    }

    /// <summary>
    /// Return the width of the cell
    /// </summary>
    public float CalculateWidth()
    {
        if (gameObjectAssociated != null)
        {
            return gameObjectAssociated.CalculateWidth();
        }
        return 0f;
    }

    /// <summary>
    /// Return the height of the cell
    /// </summary>
    public float CalculateHeight()
    {
        if (gameObjectAssociated != null)
        {
            return gameObjectAssociated.CalculateHeight();
        }
        return 0f;
    }

    public virtual void Destroy()
    {
        if (gameObjectAssociated != null)
        {
            // Objects whose tag begins with the pooled tag name go back to the pool. Any other
            // object is destroyed immediately.
            if(gameObjectAssociated.tag.StartsWith(TagsList.Pooled.ToString()))
            {
                GameController.This.Prefabs.DestroyPooledObject(gameObjectAssociated.gameObject);
            }
            else
            {
                GameObject.DestroyImmediate(gameObjectAssociated.gameObject);
            }            
        }
    }

    public virtual void CreateAssociatedGameObject(Datagrid parentDatagrid)
    {

    }
}
