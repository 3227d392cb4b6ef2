/*
 * Wraps one reusable grid row, meaning a Row object and its Cell objects, so it can be bound to
 * different RowData in turn. SetInactive drops the current binding, clears the back-links from the
 * previous data's row and cells, hides the cells and row, and makes each cell's highlight
 * transparent. SetActive shows the cells and row again and reports any exception to Monitoring
 * instead of letting it propagate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LibTRANSVERSE.Helper;


public class PooledRow
{
    public RowData AssociatedRow;
    public List<Cell> Cells;
    public Row row;


    // ****************************
    // CONSTRUCTORS
    // ****************************
    public PooledRow()
    {
        this.Cells = new List<Cell>();
    }


    // ****************************
    // METHODS
    // ****************************
    public void SetInactive(RowData associatedRowBefore)
    {
        // The binding is cleared first, so the wrapper counts as free even if hiding the objects
        // fails later.
        this.AssociatedRow = null;

        if (associatedRowBefore != null)
        {
            foreach (CellData celldata in associatedRowBefore.Cells)
            {
                if (celldata != null)
                {
                    // Clearing the data's link to the pooled object prevents the old data from
                    // later updating a cell that is now showing another row.
                    celldata.gameObjectAssociated = null;
                }
            }

            associatedRowBefore.gameObjectAssociated = null;
        }

        for (int i = 0; i < this.Cells.Count; i++)
        {
            if (this.Cells[i] != null)
            {
                this.Cells[i].gameObject.SetActive(false);

                //Set highlight image non visible
                if (this.Cells[i].gameObject != null)
                {
                    UnityEngine.UI.Image highlight = this.Cells[i].gameObject.GetComponent<UnityEngine.UI.Image>();
                    if (highlight != null)
                    {
                        // White with zero alpha hides the highlight but keeps the Image component
                        // for reuse.
                        highlight.color = new Color(1, 1, 1, 0);
                    }
                }
            }
        }

        if (this.row != null)
        {
            this.row.gameObject.SetActive(false);
        }
    }


    public void SetActive()
    {
        try
        {
            for (int i = 0; i < this.Cells.Count; i++)
            {
                if (this.Cells[i] != null)
                {
                    this.Cells[i].gameObject.SetActive(true);
                }
            }

            if (this.row != null)
            {
                this.row.gameObject.SetActive(true);
            }
        }
        catch (Exception exc)
        {
            // The exception is logged with the type and method name and then swallowed, so some
            // cells may already be active when it occurs.
            Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
}
