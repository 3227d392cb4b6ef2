/*
 * Wraps one archived per-period statistics record of a player as a display row. The constructor
 * resolves the player, the player's country and the recorded team, and logs any exception and
 * swallows it. Most statistic properties go through AfficherLaStatistiqueVoulue, which picks
 * either the period total or the per-game average depending on the global
 * IHM_Memoire.TypeAffichageStatistiques. That setting is read on every access, so changing it
 * changes the values shown without rebuilding rows. Shooting percentages do not depend on that
 * mode and show "-" when there were no attempts. Most numeric properties have a string twin for
 * display.
 */
using System;

using LibMEMOIRE.IHM;

using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Statistiques;

using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;

using LibTRANSVERSE.Helper;

public class ListeStatistiquesArchivesJoueurs
{
    #region Private fields
    /// <summary>
    /// Team taken from the archived record's team id and replaceable through EquipeObjet.
    /// </summary>
    private Equipe _equipe;
    private Joueur _joueur;
    private Pays _pays;
    private StatistiquesArchivesJoueur _stats;
    private int _tagHyperlinkJoueur;
    private int _tagHyperlinkEquipe;
    #endregion

    #region Contructors
    public ListeStatistiquesArchivesJoueurs(StatistiquesArchivesJoueur statistiquesArchivesJoueur)
    {
        try
        {
            // Assigned first so that the statistic properties still work if a later lookup throws.
            _stats = statistiquesArchivesJoueur;
            _joueur = Joueurs_SVC.RechercherJoueurParId(statistiquesArchivesJoueur.IdJoueur);
            // If the player lookup returns null, this line throws, and the catch leaves _pays and
            // _equipe null.
            _pays = Pays_SVC.RechercherPaysParId(_joueur.EtatCivil.Nationalite);

            object valeurChampionnatReference = Competitions_SVC.RechercherPhaseFromChampionnat(statistiquesArchivesJoueur.IdCompetition, statistiquesArchivesJoueur.IdPhase, 0);

            _equipe = Equipes_SVC.RechercherEquipeParId(_stats.IdEquipe);

            // Receives the record's team and player ids.
            SetTagHyperlinks(statistiquesArchivesJoueur.IdEquipe, statistiquesArchivesJoueur.IdJoueur);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }
    #endregion

    #region Private methods
    private void SetTagHyperlinks(int id_equipe, int id_joueur)
    {
    }

    /// <summary>
    /// Type 1 selects the total, while 0 and every other value select the average; for example,
    /// type 2 returns value_moyenne.
    /// </summary>
    private double AfficherLaStatistiqueVoulue(byte type,
                                                    double value_total,
                                                    double value_moyenne)
    {
        double valeur = 0;
        switch (type)
        {
            case 1:
                valeur = value_total;
                break;
            case 0:
            default:
                valeur = value_moyenne;
                break;
        }

        return valeur;
    }

    /// <summary>
    /// Same choice as the double overload. Callers format both strings before the choice, so both
    /// values are always computed.
    /// </summary>
    private string AfficherLaStatistiqueVoulue(byte type,
                                                    string value_total,
                                                    string value_moyenne)
    {
        string valeur = string.Empty;
        switch (type)
        {
            case 1:
                valeur = value_total;
                break;
            case 0:
            default:
                valeur = value_moyenne;
                break;
        }

        return valeur;

    }
    #endregion

    #region Public properties
    #region Matchs
    #region Matchs joués
    public int MJ
    {
        get
        {
            // Both arguments are the games played, so the result is the same in either mode. It is
            // cast to int for display.
            return (int)AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                _stats.NbMatchsJoues,
                _stats.NbMatchsJoues);
        }
    }

    public string MJStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                _stats.NbMatchsJoues.ToString(),
                _stats.NbMatchsJoues.ToString());
        }
    }
    #endregion

    #region Date
    public double Date
    {
        get
        {
            // Only the year the period ended, returned as a double.
            return _stats.DateFinPeriode.Year;
        }
    }

    public string DateStr
    {
        get
        {
            // A period starting in year N and ending in N+1 shows "N/N+1", while a period within
            // one year shows just "N".
            return _stats.DateDebutPeriode.Year != _stats.DateFinPeriode.Year
                    ? _stats.DateDebutPeriode.Year + "/" + _stats.DateFinPeriode.Year
                    : _stats.DateDebutPeriode.Year.ToString();
        }
    }
    #endregion
    #endregion

    #region Stats
    #region Points
    public double Points
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
            IHM_Memoire.TypeAffichageStatistiques,
                _stats.PointsTotalPeriode,
                _stats.PointsParMatchs);
        }
    }

    public string PointsStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
            IHM_Memoire.TypeAffichageStatistiques,
                _stats.PointsTotalPeriode.ToString(),
            _stats.PointsParMatchs.ToString());
        }
    }
    #endregion

    #region Pourcentage 3 pts
    /// <summary>
    /// The raw stored percentage is returned whatever the display mode.
    /// </summary>
    public double PourcentageTroisPts
    {
        get
        {
            return _stats.PourcentageA3Pts;
        }
    }

    public string PourcentageTroisPtsStr
    {
        get
        {
            // With no three-point attempts, the string is "-" instead of a percentage.
            return _stats.TirsA3ptsTentesPeriode > 0 ? PourcentageTroisPts + " %" : "-";
        }
    }
    #endregion

    #region Pourcentage tir
    public double Pourcentage
    {
        get
        {
            return _stats.PourcentageTirs;
        }
    }

    public string PourcentageStr
    {
        get
        {
            // Shows "-" when no shots were attempted in the period.
            return _stats.TirsTentesPeriode > 0 ? Pourcentage + " %" : "-";
        }
    }
    #endregion

    #region Pourcentage lancers francs
    public double PourcentageLf
    {
        get
        {
            return _stats.PourcentageAuxLF;
        }
    }

    public string PourcentageLfStr
    {
        get
        {
            // Shows "-" when no free throws were attempted in the period.
            return _stats.LFTentesPeriode > 0 ? PourcentageLf + " %" : "-";
        }
    }
    #endregion

    #region Rebonds defensifs
    public double RebondsDef
    {
        get
        {
            // Defensive rebounds are shown as the period total or the per-game average depending
            // on the mode.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.RebondsDefensifsPeriode,
                    _stats.RebondsDefensifsParMatchs);
        }
    }

    public string RebondsDefStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.RebondsDefensifsPeriode.ToString(),
                    _stats.RebondsDefensifsParMatchs.ToString());
        }
    }
    #endregion

    #region Rebonds offensifs
    public double RebondsOff
    {
        get
        {
            // Offensive rebounds use the same mode choice as defensive rebounds.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.RebondsOffensifsPeriode,
                    _stats.RebondsOffensifsParMatchs);
        }
    }

    public string RebondsOffStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.RebondsOffensifsPeriode.ToString(),
                    _stats.RebondsOffensifsParMatchs.ToString());
        }
    }
    #endregion

    #region Rebonds totaux
    public double RebondsTotaux
    {
        get
        {
            // Combined rebounds, shown as total or per-game average depending on the mode.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.RebondsPeriodes,
                    _stats.RebondsParMatchs);
        }
    }

    public string RebondsTotauxStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.RebondsPeriodes.ToString(),
                    _stats.RebondsParMatchs.ToString());
        }
    }
    #endregion

    #region Interceptions
    public double Interceptions
    {
        get
        {
            // Steals are shown as the period total or the per-game average.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.InterceptionsPeriode,
                    _stats.InterceptionsParMatchs);
        }
    }

    public string InterceptionStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.InterceptionsPeriode.ToString(),
                    _stats.InterceptionsParMatchs.ToString());
        }
    }
    #endregion

    #region PD
    public double Pd
    {
        get
        {
            // Assists are shown as total or per-game average, with the string twin formatting the
            // same choice.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                _stats.PassesDecisivesPeriode,
                _stats.PassesDecisivesParMatchs);
        }
    }

    public string PdStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.PassesDecisivesPeriode.ToString(),
                    _stats.PassesDecisivesParMatchs.ToString());
        }
    }
    #endregion

    #region Contres
    public double Contres
    {
        get
        {
            // Blocks, chosen by the display mode.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.ContresPeriode,
                    _stats.ContresParMatchs);
        }
    }

    public string ContreStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.ContresPeriode.ToString(),
                    _stats.ContresParMatchs.ToString());
        }
    }
    #endregion

    #region BP
    public double Bp
    {
        get
        {
            // Turnovers, chosen by the display mode.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                _stats.BallesPerduesPeriode,
                _stats.BallesPerduesParMatchs);
        }
    }

    public string BpStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.BallesPerduesPeriode.ToString(),
                    _stats.BallesPerduesParMatchs.ToString());
        }
    }
    #endregion

    #region Minutes jouées
    public double TempsDeJeu
    {
        get
        {
            // Returned in seconds, not minutes, unlike MinStr.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.SecondesPeriode,
                    _stats.SecondesParMatchs);
        }
    }

    public string MinStr
    {
        get
        {
            string valeur = string.Empty;

            // Seconds are divided by 60 and rounded to one decimal before the mode choice; for
            // example, 1530 seconds gives "25.5".
            valeur = AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    Math.Round(_stats.SecondesPeriode / 60.00, 1).ToString(),
                    Math.Round(_stats.SecondesParMatchs / 60.00, 1).ToString());

            return valeur;
        }
    }
    #endregion

    #region Evaluation
    public double Evaluation
    {
        get
        {
            // Evaluation score, chosen by the display mode like the other counted statistics.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.EvaluationPeriode,
                    _stats.EvaluationParMatchs);
        }
    }

    public string EvaluationStr
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.EvaluationPeriode.ToString(),
                    _stats.EvaluationParMatchs.ToString());
        }
    }
    #endregion
    #endregion

    public Joueur JoueurObjet
    {
        get { return _joueur; }
    }

    public Equipe EquipeObjet
    {
        // Has a setter, so callers can replace the team resolved in the constructor.
        get { return _equipe; }
        set { _equipe = value; }
    }

    public Pays PaysObjet
    {
        get { return _pays; }
    }

    public string TagHyperlinkEquipe
    {
        get { return _tagHyperlinkEquipe.ToString(); }
        // Convert.ToInt32 gives 0 for null and throws FormatException for non-numeric text.
        set { _tagHyperlinkEquipe = Convert.ToInt32(value); }
    }

    public string TagHyperlinkJoueur
    {
        get { return _tagHyperlinkJoueur.ToString(); }
        set { _tagHyperlinkJoueur = Convert.ToInt32(value); }
    }

    #region 3 points
    #region Total ou moyen
    public double Trois_pts_tentesCumuleOuMoyen
    {
        get
        {
            // Three-point attempts as period total or per-game average.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                _stats.TirsA3ptsTentesPeriode,
                _stats.TirsA3ptsTentesParMatchs);
        }
    }

    public double Trois_pts_reussisCumuleOuMoyen
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                _stats.TirsA3ptsReussisPeriode,
                _stats.TirsA3ptsReussisParMatchs);
        }
    }

    public string Trois_pts_tentesStrCumuleOuMoyen
    {
        get
        {
            // Default double formatting with no rounding, so an average such as 7/3 shows all its
            // digits.
            return (Trois_pts_tentesCumuleOuMoyen).ToString();
        }
    }

    public string Trois_pts_reussisStrCumuleOuMoyen
    {
        get
        {
            return (Trois_pts_reussisCumuleOuMoyen).ToString();
        }
    }
    #endregion
    #endregion

    #region Tir
    #region Total ou moyen
    public double Tir_tentesCumuleOuMoyen
    {
        get
        {
            // Field-goal attempts chosen by the display mode.
            return AfficherLaStatistiqueVoulue(
                    IHM_Memoire.TypeAffichageStatistiques,
                        _stats.TirsTentesPeriode,
                        _stats.TirsTentesParMatchs);
        }
    }

    public double Tir_reussisCumuleOuMoyen
    {
        get
        {
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.TirsReussisPeriode,
                    _stats.TirsReussisParMatchs);
        }
    }

    public string Tir_tentesStrCumuleOuMoyen
    {
        get
        {
            // Formatted from the double without rounding, like the other string twins in this
            // region.
            return (Tir_tentesCumuleOuMoyen).ToString();
        }
    }

    public string Tir_reussisStrCumuleOuMoyen
    {
        get
        {
            return (Tir_reussisCumuleOuMoyen).ToString();
        }
    }
    #endregion
    #endregion

    #region Lancers francs
    public double Lf_reussisCumuleOuMoyen
    {
        get
        {
            // In total mode this returns free throws made. In average mode it returns free throws
            // made per game.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.LFReussisPeriode,
                    _stats.LFReussisParMatchs);
        }
    }

    public double Lf_tentesCumuleOuMoyen
    {
        get
        {
            // Free throws attempted, as total or per-game average.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.LFTentesPeriode,
                    _stats.LFTentesParMatchs);
        }
    }


    public string Lf_reussisStrCumuleOuMoyen
    {
        get
        {
            // The string form of free throws made, with no rounding applied.
            return (Lf_reussisCumuleOuMoyen).ToString();
        }
    }

    public string Lf_tentesStrCumuleOuMoyen
    {
        get
        {
            return (Lf_tentesCumuleOuMoyen).ToString();
        }
    }
    #endregion

    #region Fautes provoquées
    public double FautesProvoqueesCumuleOuMoyen
    {
        get
        {
            // Fouls drawn, chosen by the display mode.
            return AfficherLaStatistiqueVoulue(
                IHM_Memoire.TypeAffichageStatistiques,
                    _stats.FautesProvoqueesPeriode,
                    _stats.FautesProvoqueesParMatchs);
        }
    }

    public string FautesProvoqueesStrCumuleOuMoyen
    {
        get
        {
            return (FautesProvoqueesCumuleOuMoyen).ToString();
        }
    }
    #endregion

    #region Fautes
    public double FautesCumuleOuMoyen
    {
        get
        {
            // Fouls committed, as period total or per-game average.
            return AfficherLaStatistiqueVoulue(
                    IHM_Memoire.TypeAffichageStatistiques,
                        _stats.FautesPeriode,
                        _stats.FautesParMatchs);
        }
    }

    public string FautesStrCumuleOuMoyen
    {
        get
        {
            // Default formatting of the chosen value, so per-game averages are not rounded.
            return (FautesCumuleOuMoyen).ToString();
        }
    }
    #endregion
    #endregion
}
