/*
 * Drives a test panel made of named children. Its public methods raise a running score shown by a
 * child ScoreObject, fill a child Datagrid with random rows, fill a child BarChart with four fixed
 * bars, and turn the player_BIG model toward a fixed point. Each method looks its child up by name
 * on every call, so those child names must stay as they are. On Awake and on a resolution change
 * it reads the margin from GameController.This to inset its top and bottom edges.
 */
using Assets.Scripts;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class CenterGridController : MonoBehaviour, IUIComponent
{

    private int numberToDisplay = 0;
    private int score = 0;

    /// <summary>
    /// Eighteen points in three columns at x = 14, -14 and 0, each column with the same six heights
    /// from -7.5 to 7.5.
    /// </summary>
    private Vector3[] positions = new Vector3[18] {
            new Vector3(14f, -7.5f),
            new Vector3(14f, -5f),
            new Vector3(14f, -2f),
            new Vector3(14f, 0f),
            new Vector3(14f, 5f),
            new Vector3(14f, 7.5f),
            new Vector3(-14f, -7.5f),
            new Vector3(-14f, -5f),
            new Vector3(-14f, -2f),
            new Vector3(-14f, 0f),
            new Vector3(-14f, 5f),
            new Vector3(-14f, 7.5f),
            new Vector3(0f, -7.5f),
            new Vector3(0f, -5f),
            new Vector3(0f, -2f),
            new Vector3(0f, 0f),
            new Vector3(0f, 5f),
            new Vector3(0f, 7.5f)
        };

    private int position = 0;

    // Use this for initialization
    void Awake()
    {
        // Applies the margins once at wake-up; OnResolutionChanged does nothing while
        // GameController.This or its StylesResources is still null.
        OnResolutionChanged(Screen.width, Screen.height);
    }

    // Use this for initialization
    void Start()
    {
    }

    public void score1PT()
    {

        ScoreObjectController so = Assets.Scripts.TransformUtilities.FindTransform(transform, "ScoreObject").gameObject.GetComponent<ScoreObjectController>();
        // score is shared by the three score methods, so each call adds to the running total; for
        // example, score1PT then score3PTS shows 4.
        score++;
        so.UpdateScore(score, true);
    }

    public void score2PTS()
    {
        ScoreObjectController so = Assets.Scripts.TransformUtilities.FindTransform(transform, "ScoreObject").gameObject.GetComponent<ScoreObjectController>();
        score += 2;
        so.UpdateScore(score, true);
    }

    public void score3PTS()
    {
        ScoreObjectController so = Assets.Scripts.TransformUtilities.FindTransform(transform, "ScoreObject").gameObject.GetComponent<ScoreObjectController>();
        score += 3;
        so.UpdateScore(score, true);
    }

    public void RefreshDatagrid()
    {
        Datagrid datagrid = Assets.Scripts.TransformUtilities.FindTransform(this.transform, "Datagrid").gameObject.GetComponent<Datagrid>();
        datagrid.ClearRows();

        string[] texts2 = new string[] { "a", "bb    jjli", "ccjcjcii", 
                "ddddddddddddfffffffffffffffffffffffffffffffff", "eeeeeeeee"};
        System.Collections.Generic.List<string> l = new System.Collections.Generic.List<String>();
        string idSel = null;

        System.Random rdm = new System.Random();
        // Eighty rows; j = i % 10 is passed to AddRow and written into the text cells, so the
        // values cycle 0 to 9 eight times.
        for (int i = 0; i < 80; i++)
        {
            int j = i % 10;
            Color? color = null;

            // Only the first two rows (i = 0 and 1) get green; the others pass null.
            if (i < 2)
            {
                color = Color.green;
            }

            RowData r = datagrid.AddRow(j, color);


            // Six cells per row: a percentage chart, a slider ranging from 1 to 100, then four
            // text cells holding j.
            for (int k = 0; k < 6; k++)
            {
                if (k == 0)
                {
                    // The integer overload of Random.Range excludes its upper bound, so values run
                    // from 1 to 99.
                    r.AddCellPercentageChart(UnityEngine.Random.Range(1, 100), Color.red);

                }
                else if (k == 1)
                {
                    r.AddCellSlider(UnityEngine.Random.Range(1, 100), 1, 100, 0, null, OnReleased, OnChanged);
                }
                else
                {
                    r.AddCellText(j.ToString());
                }
            }
        }

        datagrid.SelectRow(idSel, true);

        this.numberToDisplay++;
        datagrid.SetDirty();

    }

    private void OnChanged(SliderController arg0, float arg1)
    {
    }

    private void OnReleased(SliderController arg0)
    {
    }

    public void RefreshChart()
    {
        BarChartController barChart = Assets.Scripts.TransformUtilities.FindTransform(this.transform, "BarChart").gameObject.GetComponent<BarChartController>();
        barChart.ClearDatas();
        // Two labels, a and b, each get one positive and one negative bar; only the first bar
        // carries the extra string.
        barChart.AddData(new DataBarChart(50, "a", Color.blue, Color.blue, "fdsfdsgdff"));
        barChart.AddData(new DataBarChart(-10, "a", Color.yellow, Color.yellow));
        barChart.AddData(new DataBarChart(90, "b", Color.red, Color.red));
        barChart.AddData(new DataBarChart(-80, "b", Color.green, Color.green));
        barChart.RefreshGraph();
    }

    private void clickedBox(ExtendedCheckbox arg0, bool arg1)
    {
    }

    public void RotatePlayer()
    {
        Vector3 pos = new Vector3(-7.5f, 14f);


        GameObject gobj = GameObject.Find("player_BIG");
        var playerController = gobj.GetComponent<Player3DController>();

        Debug.Log("Look at :" + pos.x + "," + pos.y);
        // Direction from the rigidbody's current position to the fixed point; the z axis is passed
        // to LookRotation as the up vector.
        Vector3 targetDir = pos - playerController.Rigidbody.position;
        // A zero direction is skipped because LookRotation has no direction to face.
        if (targetDir != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDir, new Vector3(0, 0, 1));

            playerController.Rigidbody.MoveRotation(targetRotation);
        }

        position++;
    }

    private void myClick(RectTransform rectTransform, System.Object controller, System.Object tag)
    {
        Debug.LogWarning("Click click click");
    }

    private static System.Random random = new System.Random();
    public static string RandomString(int length)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        // Picks length characters, each drawn independently from the 36 letters and digits using
        // the shared static Random; a length of 0 gives an empty string.
        return new string(Enumerable.Repeat(chars, length)
          .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnResolutionChanged(double newWidth, double newHeight)
    {
        if (GameController.This != null && GameController.This.StylesResources != null)
        {
            RectTransform rt = gameObject.GetComponent<RectTransform>();
            if (rt != null)
            {
                // Keeps the x offsets and sets the bottom inset to ValeurMargin and the top inset
                // to its negative. For example, a margin of 10 gives offsetMin.y 10 and
                // offsetMax.y -10, pulling both edges 10 units in. The width and height arguments
                // are not read.
                rt.offsetMin = new Vector2(rt.offsetMin.x, (float)GameController.This.StylesResources.ValeurMargin);
                rt.offsetMax = new Vector2(rt.offsetMax.x, (float)(-GameController.This.StylesResources.ValeurMargin));
            }
        }
    }

    /// <summary>
    /// Priorité du composant
    /// </summary>
    public ComponentPriority Priority
    {
        get
        {
            return ComponentPriority.AboveNormal;
        }
    }
}
