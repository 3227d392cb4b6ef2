/*
 * Describes one entry of a prefab pool: which kind of object it is, the prefab to copy, how many
 * copies to create and whether the pool may grow. It also carries the runtime queue that holds the
 * pooled instances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

using LibBDD;


// instancie le nombre de prefab pour l'optimisation des coûts de memoire 
[System.Serializable]
public class ObjectPoolItem
{
    /// <summary>
    /// Values are explicit because Unity serializes enum fields as their integer. Renumbering or
    /// reusing a value would change what existing Inspector entries refer to.
    /// </summary>
    public enum PoolObjectType
    {
        ExtendedText = 0,
        ExtendedImage = 1,
        RectangleBack = 2,
        CellText = 3,
        CellImage = 4,
        CellHyperlink = 5,
        ColumnDatagrid = 6,
        RowDatagrid = 7,
        GroupedColumnDatagrid = 8,
        CellTextSimple = 9,
        CellButton = 10,
        CellButtonShortlist = 11,
        CellImageStars = 12,
        CellCombobox = 13,
        Man3DBig = 14,
        Man3DMedium = 15,
        Man3DSmall = 16,
        Man3DReferee = 17,
        Woman3DBig = 18,
        Woman3DMedium = 19,
        Woman3DSmall = 20,
        ConcreteBlock = 21,
        ChairStands = 22,
        StairsBig = 23,
        CellCheckbox = 24,
        CellLastGames = 25,
        DualPlayoffs = 26,
        CellButtonHelp = 27,
        CellButtonWarning = 28,
        Woman3DReferee = 29,
        Coach3DMan = 30,
        Coach3DWoman = 31,
        Seats20 = 32,
        Seats14 = 33,
        Seats5 = 34,
        Seats1 = 35,
        Benches20 = 36,
        Benches14 = 37,
        Benches5 = 38,
        Benches1 = 39,
        Fan1 = 40,
        Fan2 = 41,
        Fan3 = 42,
        Fan4 = 43,
        Fan5 = 44,
        Fan6 = 45,
        Fan7 = 46,
        Fan8 = 47,
        Fan9 = 48,
        CellStatePlayer = 49,
        CellSlider = 50,
        CellBarChart = 51,
        CellPercentageChart = 52,
        SeatsRounded10 = 53,
        BenchesRounded10 = 54,
        Seats2 = 55,
        Benches2 = 56,
        Seats3 = 57,
        Benches3 = 58,
        Seats4 = 59,
        Benches4 = 60,

        /// <summary>
        /// Values from here on are UI controls and scouting images, added after the earlier cell
        /// and stand types.
        /// </summary>
        ImageReportScout = 61,
        Checkbox = 62,
        Combobox = 63,
        ButtonMinus = 64,
        CellMultipleButtons = 65,
        ButRightClick = 66,

        /// <summary>
        /// Stand pieces grouped by side of the ground and row; seats and benches alternate for each
        /// side and row.
        /// </summary>
        Seats_North_Row_1 = 67,
        Seats_South_Row_1 = 68,
        Benches_North_Row_1 = 69,
        Benches_South_Row_1 = 70,
        Seats_North_Row_2 = 71,
        Seats_South_Row_2 = 72,
        Benches_North_Row_2 = 73,
        Benches_South_Row_2 = 74,

        Seats_West_Row_1 = 75,
        Seats_East_Row_1 = 76,
        Benches_West_Row_1 = 77,
        Benches_East_Row_1 = 78,
        Seats_West_Row_2 = 79,
        Seats_East_Row_2 = 80,
        Benches_West_Row_2 = 81,
        Benches_East_Row_2 = 82,

        Seats_South_West_Row_1 = 83,
        Seats_South_East_Row_1 = 84,
        Benches_South_West_Row_1 = 85,
        Benches_South_East_Row_1 = 86,
        Seats_South_West_Row_2 = 87,
        Seats_South_East_Row_2 = 88,
        Benches_South_West_Row_2 = 89,
        Benches_South_East_Row_2 = 90,

        Seats_North_West_Row_1 = 91,
        Seats_North_East_Row_1 = 92,
        Benches_North_West_Row_1 = 93,
        Benches_North_East_Row_1 = 94,
        Seats_North_West_Row_2 = 95,
        Seats_North_East_Row_2 = 96,
        Benches_North_West_Row_2 = 97,
        Benches_North_East_Row_2 = 98,
    }

    /// <summary>
    /// Key used to find this pool entry.
    /// </summary>
    public PoolObjectType typeObject;
    /// <summary>
    /// Number of copies created for this entry.
    /// </summary>
    public int amountToPool;
    public GameObject objectToPool;
    /// <summary>
    /// Whether more copies may be created when the queue runs out.
    /// </summary>
    public bool shouldExpand;
    /// <summary>
    /// Left out of serialization, so it is not saved with the Inspector data and has to be filled
    /// at runtime.
    /// </summary>
    [System.NonSerialized]
    public Queue<GameObject> ListPooledObjects;
}
