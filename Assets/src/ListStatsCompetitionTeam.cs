/*
 * Builds one team's row for a competition statistics table from a StatistiquesMoyennes object and
 * a win and loss count. The constructor finds the team from the stats' team id, then fetches its
 * logo link and decides its hyperlink tag, so those later steps depend on that first lookup. After
 * construction the record, logo and tag are stored fields, while each stat property calls the
 * matching method on the stats object with IHM_Memoire.TypeAffichageStatistiques. The tag check
 * reads the user's club and national team ids from Partie_Memoire at that moment only.
 */
using System;

/// <summary>
/// One team's row in a competition statistics table. It holds the win/loss record and the averaged
/// stats, and passes every stat getter through to those stats using the current display mode.
/// </summary>
public class ListStatsCompetitionTeam
{
    #region Variables

    /// <summary>
    /// Stays 0 unless SetTagHyperlinks finds the user's team; the string property
    /// TagHyperlinkEquipe can overwrite it later.
    /// </summary>
    private int _tagHyperlinkEquipe;
    /// <summary>
    /// Bound to the stats' team at construction; replacing it through EquipeObjet leaves the logo
    /// and tag as they were computed for the first team.
    /// </summary>
    private LibMETIER.Equipes.Equipe _equipe;
    /// <summary>
    /// Source for every forwarded stat getter; the row holds no stat values of its own.
    /// </summary>
    private LibMETIER.Statistiques.StatistiquesMoyennes _stats;
    /// <summary>
    /// With _defaites, the only input of Pourcentage, which is computed on each read rather than
    /// stored.
    /// </summary>
    private int _victoires;
    private int _defaites;
    /// <summary>
    /// Fetched once in the constructor and exposed without a setter, so it follows the
    /// constructor's team only.
    /// </summary>
    private string _logoEquipe;

    #endregion Variables

    #region Constructeurs

    /// <summary>
    /// Constructeur
    /// </summary>
    public ListStatsCompetitionTeam(int nb_victoires, int nb_defaites, LibMETIER.Statistiques.StatistiquesMoyennes stats)
    {
        // The team is looked up from the stats' own team id, so the stats decide which team this
        // row shows. If the lookup returns null, the calls below will fail.
        _equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(stats.Id_equipe);
        _stats = stats;
        _victoires = nb_victoires;
        _defaites = nb_defaites;
        _logoEquipe = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(_equipe);
        // Must run after _equipe is set, because the team id comes from it.
        SetTagHyperlinks(_equipe.IdEquipe);
    }

    #endregion Constructeurs

    #region Méthodes

    /// <summary>
    /// Marks the row as the user's team when the id matches the club or the national team in play.
    /// Otherwise the tag stays at its default of 0. Nothing is marked when the forced no-tag flag
    /// is on or the id is 0 or less.
    /// </summary>
    private void SetTagHyperlinks(int id_equipe)
    {
        if (!LibMEMOIRE.IHM.IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN)
        {
            // Ids of 0 or below are skipped before the comparison, so a row whose stats carry no
            // valid team id is never marked, even if a memory id is also 0.
            if (id_equipe > 0)
            {
                // Both ids come from the current game memory and are read only here, so rows built
                // before the user's team changes keep their old tag.
                if (id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id || id_equipe == LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId)
                {
                    // Stored as the enum's integer value so TagHyperlinkEquipe can hand it out as
                    // text.
                    _tagHyperlinkEquipe = (int)LibMETIER.IHM.Hyperlinks.EquipeUser;
                }
            }
        }
    }
    #endregion Méthodes

    #region Propriétés

    public LibMETIER.Equipes.Equipe EquipeObjet
    {
        get { return _equipe; }
        // Swaps the team only; LogoEquipe and TagHyperlinkEquipe are not recomputed for the new
        // team.
        set { _equipe = value; }
    }
    public LibMETIER.Statistiques.StatistiquesMoyennes Stats
    {
        get { return _stats; }
        // A new stats object takes effect on the next read of any forwarded getter, but the team,
        // logo and tag stay those of the stats given to the constructor. Each forwarded getter
        // reads through this field, so it must not be null.
        set { _stats = value; }
    }
    public int Victoires
    {
        get { return _victoires; }
        // Pourcentage reflects a new value at once because it reads these fields on every call.
        set { _victoires = value; }
    }
    public int Defaites
    {
        get { return _defaites; }
        set { _defaites = value; }
    }
    /// <summary>
    /// Win ratio between 0 and 1, rounded to two decimals, e.g. 7 wins and 3 losses gives 0.7, and
    /// 2 wins and 1 loss gives 0.67. Returns 0 when no games were played, to avoid dividing by
    /// zero.
    /// </summary>
    public double Pourcentage
    {
        get
        {
            // Zero wins and zero losses means no games; without this return the double division
            // would be 0.0 / 0.0, which gives NaN.
            if (_defaites + _victoires == 0)
                return 0;

            // Both operands are cast to double first; with integer division, 2 wins out of 3 games
            // would give 0 instead of 0.67.
            return Math.Round(((double)_victoires) / (double)(_victoires + _defaites), 2);
        }
    }
    public string LogoEquipe
    {
        get { return _logoEquipe; }
    }
    /// <summary>
    /// Exposed as a string for binding. The setter expects an integer string, and Convert.ToInt32
    /// throws on anything else.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        // Gives "0" for a row that is not the user's team.
        get { return _tagHyperlinkEquipe.ToString(); }
        set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    /// <summary>
    /// All CumuleOuMoyen getters read the global display mode on every call, so switching that mode
    /// changes the values without rebuilding the row.
    /// </summary>
    public int Nb_StarterCumuleOuMoyen
    {
        get
        {
            return this._stats.Nb_StarterCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public int Nb_matchCumuleOuMoyen
    {
        get
        {
            // Nb_match and Nb_Starter return int whatever the display mode, unlike the double
            // getters, so any average for them comes back as a whole number from the stats class.
            return this._stats.Nb_matchCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Lf_reussisCumuleOuMoyen
    {
        get
        {
            return this._stats.Lf_reussisCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Lf_tentesCumuleOuMoyen
    {
        get
        {
            return this._stats.Lf_tentesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PointsCumuleOuMoyen
    {
        get
        {
            return this._stats.PointsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PointsStrCumuleOuMoyen
    {
        get
        {
            // The Str forms return text already formatted by the stats class, so the number format
            // shown in the table is changed there, not in this row.
            return this._stats.PointsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Tir_tentesCumuleOuMoyen
    {
        get
        {
            return this._stats.Tir_tentesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PourcentageCumuleOuMoyen
    {
        get
        {
            return this._stats.PourcentageCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PourcentageStrCumuleOuMoyen
    {
        get
        {
            return this._stats.PourcentageStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Tir_reussisCumuleOuMoyen
    {
        get
        {
            return this._stats.Tir_reussisCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Trois_pts_tentesCumuleOuMoyen
    {
        get
        {
            return this._stats.Trois_pts_tentesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Trois_pts_reussisCumuleOuMoyen
    {
        get
        {
            return this._stats.Trois_pts_reussisCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Pourcentage3ptsCumuleOuMoyen
    {
        get
        {
            return this._stats.Pourcentage3ptsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Pourcentage3ptsStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Pourcentage3ptsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string _2ptsCumuleOuMoyen
    {
        get
        {
            // _2pts, _3pts and _Lf exist only as strings here, with no numeric property of the
            // same name in this row.
            return this._stats._2ptsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string _3ptsCumuleOuMoyen
    {
        get
        {
            return this._stats._3ptsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string _LfCumuleOuMoyen
    {
        get
        {
            return this._stats._LfCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PourcentageLfCumuleOuMoyen
    {
        get
        {
            return this._stats.PourcentageLfCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PourcentageLfStrCumuleOuMoyen
    {
        get
        {
            return this._stats.PourcentageLfStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PassesDecisivesCumuleOuMoyen
    {
        get
        {
            return this._stats.PassesDecisivesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PassesDecisivesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.PassesDecisivesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double ContresCumuleOuMoyen
    {
        get
        {
            return this._stats.ContresCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double RebondsOffCumuleOuMoyen
    {
        get
        {
            return this._stats.RebondsOffCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double RebondsDefCumuleOuMoyen
    {
        get
        {
            return this._stats.RebondsDefCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string RebondsDefStrCumuleOuMoyen
    {
        get
        {
            return this._stats.RebondsDefStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string ContresStrCumuleOuMoyen
    {
        get
        {
            return this._stats.ContresStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }

    }
    public string RebondsOffStrCumuleOuMoyen
    {
        get
        {
            return this._stats.RebondsOffStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    /// <summary>
    /// The total rebounds properties forward to the stats' Rebonds methods, whose names differ from
    /// these properties.
    /// </summary>
    public string RebondsTotauxStrCumuleOuMoyen
    {
        get
        {
            return this._stats.RebondsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double RebondsTotauxCumuleOuMoyen
    {
        get
        {
            return this._stats.RebondsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double BallesPerduesCumuleOuMoyen
    {
        get
        {
            return this._stats.BallesPerduesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string BallesPerduesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.BallesPerduesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);

        }
    }
    public double EvaluationCumuleOuMoyen
    {
        get
        {
            return this._stats.EvaluationCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string EvaluationStrCumuleOuMoyen
    {
        get
        {
            return this._stats.EvaluationStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double InterceptionsCumuleOuMoyen
    {
        get
        {
            return this._stats.InterceptionsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string InterceptionsStrCumuleOuMoyen
    {
        get
        {
            return this._stats.InterceptionsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double FautesCumuleOuMoyen
    {
        get
        {
            return this._stats.FautesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double FautesProvoqueesCumuleOuMoyen
    {
        get
        {
            return this._stats.FautesProvoqueesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string FautesProvoqueesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.FautesProvoqueesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string FautesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.FautesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double MinuteCumuleOuMoyen
    {
        get
        {
            return this._stats.MinuteCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    /// <summary>
    /// Two string forms of playing time are offered, this one and _MinuteStrCumuleOuMoyen below;
    /// the format of each comes from the stats class.
    /// </summary>
    public string NombreDeMinutesAVirguleStrCumuleOuMoyen
    {
        get
        {
            return this._stats.NombreDeMinutesAVirguleStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }

    }
    public string _MinuteStrCumuleOuMoyen
    {
        get
        {
            return this._stats._MinuteStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }

    }
    public string NoteDefenseStrCumuleOuMoyen
    {
        get
        {
            return this._stats.NoteDefenseStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }

    }
    public double NoteDefenseCumuleOuMoyen
    {
        get
        {
            return this._stats.NoteDefenseCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    /// <summary>
    /// String forms of the shot counts sit apart from their numeric forms higher up; both pass the
    /// same display mode, so a table mixing them shows values from one mode.
    /// </summary>
    public string Lf_reussisStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Lf_reussisStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Lf_tentesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Lf_tentesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);


        }
    }
    public string Tir_tentesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Tir_tentesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Tir_reussisStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Tir_reussisStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Trois_pts_tentesStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Trois_pts_tentesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);


        }
    }
    public string Trois_pts_reussisStrCumuleOuMoyen
    {
        get
        {
            return this._stats.Trois_pts_reussisStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    #endregion Propriétés

}
