/*
 * Builds a one-month calendar of day cells for one team and lets the user page between months.
 * Init anchors the view on the first day of the current game month. Remplir then destroys the old
 * cells, creates one ScheduleDayController per day and places it in the grid by weekday column and
 * week row, then sets the title and the arrow buttons. Matches are pushed in afterwards through
 * SetMatch, which finds the cell by date, so it only reaches dates inside the month Remplir last
 * built. MoisPrecedent and MoisSuivant move _date by one month, rebuild, then report the new month
 * through the MonthChanged callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibSVC;
using LibSVC.Calendriers;
using LibLOCA;
using Assets.Scripts.UIElements;

public class ScheduleControlController : MonoBehaviour
{
    public GameObject ScheduleDayTemplate;
    public ExtendedGrid Calendrier;
    public ExtendedTextController textBlock1;
    public ExtendedButton ellipse_gauche;
    public ExtendedButton ellipse_droite;


    /// <summary>
    /// First day of the month on show. Remplir, MoisPrecedent and MoisSuivant overwrite it, and
    /// GriserLesBoutons reads it to decide which arrows stay enabled.
    /// </summary>
    public DateTime _date;
    private int id_equipe;

    public List<ScheduleDayController> _jours;

    /// <summary>
    /// Optional listener told of each month change; when it is null the change is only drawn.
    /// </summary>
    private MonthChanged _monthChanged;
    public delegate void MonthChanged(DateTime newDate);

    public void Init(int id_equipe, MonthChanged monthChanged)
    {
        this._monthChanged = monthChanged;
        this._date = new DateTime(Partie_Memoire.DateActuelle.Year, Partie_Memoire.DateActuelle.Month, 1);
        this.id_equipe = id_equipe;
        Remplir(_date);
    }
    public void Remplir(DateTime date)
    {
        try
        {
            _date = date;
            int month = _date.Month;
            int year = _date.Year;

            // The old day cells are removed first so that a rebuild does not stack a second month
            // on top of the previous one.
            GameController.This.Prefabs.ClearChildren(this.Calendrier.gameObject);

            _jours = new List<ScheduleDayController>();
            int numberOfDays = DateTime.DaysInMonth(_date.Year, _date.Month);
            int currentRow = 0;
            // Column of the first day, counting from Monday: a month starting on a Wednesday puts
            // day 1 in column 2 of row 0.
            int currentColumn = GetDayOfWeek(new DateTime(_date.Year, _date.Month, 1).DayOfWeek);
            for (int i = 0; i < numberOfDays;i++)
            {
                ScheduleDayController currentDay = Instantiate(ScheduleDayTemplate).GetComponent<ScheduleDayController>();
                // Odd indexes (the 2nd, 4th, ... day) get the alternate background, so shading
                // alternates day by day rather than row by row.
                currentDay.Init(new DateTime(year, month, i + 1), id_equipe, i % 2 != 0);
                RectTransform rt = currentDay.transform as RectTransform;
                // Full anchors with zero offsets stretch the cell to fill whatever grid slot it
                // lands in.
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;
                GridElement gridElement = currentDay.GetComponent<GridElement>();
                gridElement.column = currentColumn;
                gridElement.row = currentRow;
                // Parenting with worldPositionStays false keeps the stretched anchors and zero
                // offsets set above instead of recomputing them from the world position.
                currentDay.transform.SetParent(this.Calendrier.transform,false);
                _jours.Add(currentDay);
                currentColumn++;
                // Wraps after Sunday. Example: a 31-day month starting on a Saturday puts day 31
                // in row 5, column 0, and leaves currentRow at 5 and currentColumn at 1.
                if (currentColumn > 6)
                {
                    currentColumn = 0;
                    currentRow++;
                }
            }

            // After the loop currentRow is the row the next day would take. When the month ends on
            // a Sunday (column back to 0) or fills fewer rows than the grid has, the last row is
            // collapsed to zero height; otherwise it is stretched like the others. A grid without
            // row definitions has no last row to size.
            if (Calendrier.Rows.Count == 0)
            {
            }
            else if (currentRow < Calendrier.Rows.Count - 1 || currentColumn == 0)
            {
                Calendrier.Rows[Calendrier.Rows.Count - 1].Height = SizeTypes.Custom;
                Calendrier.Rows[Calendrier.Rows.Count - 1].CustomHeight = 0;
            }
            else
            {
                Calendrier.Rows[Calendrier.Rows.Count - 1].Height = SizeTypes.Star;
                Calendrier.Rows[Calendrier.Rows.Count - 1].CustomHeight = 1;
            }

            // The title is the localised month name, looked up by month number 1 to 12, followed
            // by the year.
            textBlock1.Text = Localisation.GetStringFromResources("DATE_MOIS_" + _date.Month) + " " + year;

            GriserLesBoutons();
        }
        catch (Exception e)
        {
            // Any failure while building is logged with the class and method name and then
            // swallowed, so the grid may be left partly filled.
            LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " +
                  LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void MoisPrecedent()
    {
        _date = _date.AddMonths(-1);
        Remplir(_date);
        // The callback runs after Remplir, so a listener that calls SetMatch finds the cells of
        // the new month already built.
        if (this._monthChanged != null)
            this._monthChanged(_date);
    }
    public void MoisSuivant()
    {
        _date = _date.AddMonths(1);
        Remplir(_date);
        if (this._monthChanged != null)
            this._monthChanged(_date);
    }

    public void SetMatch(LibMETIER.Calendrier.CalendrierMatch cm)
    {
        try
        {
            // GetJourFromDate returns null for a date outside the built month; the call on it then
            // throws, and the empty catch drops that match without logging it.
            ScheduleDayController jour = GetJourFromDate(cm.DateDuMatch);
            jour.SetMatch(cm);
        }
        catch
        {
        }
    }

    public ScheduleDayController GetJourFromDate(DateTime d)
    {
        ScheduleDayController toreturn = null;
        // Compares day, month and year rather than whole DateTime values, so the time of day of a
        // match does not stop the lookup. At most one cell can match because each day of the month
        // has exactly one cell.
        for(int i = 0;i<this._jours.Count;i++)
        {
            if (_jours[i].Date.Month == d.Month)
            {
                if (_jours[i].Date.Day == d.Day)
                {
                    if (_jours[i].Date.Year == d.Year)
                    {
                        toreturn = _jours[i];
                    }
                }
            }
        }
        return toreturn;
    }

    /// <summary>
    /// Converts .NET's Sunday-first DayOfWeek into a Monday-first column from 0 to 6: Monday falls
    /// through to 0 and Sunday becomes 6.
    /// </summary>
    public static int GetDayOfWeek(DayOfWeek day)
    {
        int numberToReturn = 0;
        if (day.Equals(DayOfWeek.Tuesday))
            numberToReturn = 1;
        else if (day.Equals(DayOfWeek.Wednesday))
            numberToReturn = 2;
        else if (day.Equals(DayOfWeek.Thursday))
            numberToReturn = 3;
        else if (day.Equals(DayOfWeek.Friday))
            numberToReturn = 4;
        else if (day.Equals(DayOfWeek.Saturday))
            numberToReturn = 5;
        else if (day.Equals(DayOfWeek.Sunday))
            numberToReturn = 6;
        return numberToReturn;
    }

    public void ellipse_droite_MouseDown()
    {
        this.MoisSuivant();
        // Remplir has already set the arrows; this call repeats it with the same _date.
        GriserLesBoutons();
    }
    public void ellipse_gauche_Click()
    {
        this.MoisPrecedent();
        GriserLesBoutons();
    }
    private void GriserLesBoutons()
    {
        // The left arrow is disabled only when Calendrier_SVC.RechercherMatchPasses, given the day
        // before the shown first day of the month, returns nothing and the game date is on or
        // after that first day.
        DateTime debutDuMois = this._date.AddDays(-1);
        int nb_matchs = Calendrier_SVC.RechercherMatchPasses(this.id_equipe, debutDuMois).Count;
        if (nb_matchs == 0 && Partie_Memoire.DateActuelle >= this._date)
            ellipse_gauche.IsEnabled = false;
        else
            ellipse_gauche.IsEnabled = true;

        // The right arrow is disabled only when the lookup starting from the first day of the next
        // month returns nothing and the game date is still before that next month.
        int nb_matchs_futur = Calendrier_SVC.RechercherMatchPlusVieuxEquipe(this._date.AddMonths(1), this.id_equipe).Count;
        if (nb_matchs_futur == 0 && Partie_Memoire.DateActuelle < this._date.AddMonths(1))
            ellipse_droite.IsEnabled = false;
        else
            ellipse_droite.IsEnabled = true;
    }
}
