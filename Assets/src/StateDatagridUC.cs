/*
 * Holds a grid's saved view as a column index, a sort direction that may be null and a scrollbar
 * offset. The constructor unpacks these from a tuple, and State packs the current values into a
 * new tuple on each read.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.IHM;
using System;

public class StateDatagridUC : StateUserControl
{

    // ****************************
    // CONSTRUCTORS
    // ****************************
    public StateDatagridUC(Tuple<int, SortType?, float> sort)
    {
        ColumnIndex = sort.Item1;
        Direction = sort.Item2;
        ScrollbarOffset = sort.Item3;
    }


    // ****************************
    // PROPERTIES
    // ****************************
    public int ColumnIndex { get; set; }
    public SortType? Direction { get; set; }
    public float ScrollbarOffset { get; set; }
    public Tuple<int, SortType?, float> State
    {
        get { return new Tuple<int, SortType?, float>(ColumnIndex, Direction, ScrollbarOffset); }
    }
}
