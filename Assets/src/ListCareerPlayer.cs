/*
 * Builds one row of a player's career table: either a header row for a spell at a team or a
 * statistics row for one archived competition record. The statistics constructors copy averages
 * and totals from a StatistiquesArchivesJoueur and keep the record in _stats. The header
 * constructor only fills the period text, the team and its short name, and leaves statistics
 * switched off. Every *Str and *CumuleOuMoyen getter checks _afficherStats and then passes a total
 * and a per-match value to AfficherLaStatistiqueVoulue. That method picks one of the two from the
 * global IHM_Memoire.TypeAffichageStatistiques on each read, so changing the global mode changes
 * what existing rows return without rebuilding them.
 */
using LibLOCA;
using LibMEMOIRE.IHM;
using System;
using LibCONSTANTES.Competitions;

/// <summary>
/// A constructor fills each instance. The public setters overwrite only the stored averages and
/// labels, never _stats, so the *Str values read from _stats keep following the archive record even
/// after a setter is used.
/// </summary>
public class ListCareerPlayer
{
    /// <summary>
    /// Team id used for the lookup by the two header constructors; the statistics-only constructor
    /// leaves it at 0.
    /// </summary>
    private int _id_equipe;

    public int _id_joueur;

    private LibMETIER.Equipes.Equipe _equipe;

    /// <summary>
    /// Gate for every statistics getter. It is false after the header constructor and true once a
    /// statistics constructor runs. Getters dereference _stats only when this flag is true.
    /// </summary>
    private bool _afficherStats;

    private LibMETIER.Joueurs.Joueur _joueur;

    /// <summary>
    /// Holds "MM/yyyy - MM/yyyy" for rows built from a period, and an empty string for
    /// statistics-only rows.
    /// </summary>
    private string _saison;

    /// <summary>
    /// Text for the name column: the team's short name or the competition name, either one
    /// optionally followed by the phase in parentheses.
    /// </summary>
    private string _nomClub;

    private int _mj;



    /// <summary>
    /// Archive record kept by the statistics constructors. It stays null in header-only rows, which
    /// is why every reader of it checks _afficherStats first.
    /// </summary>
    private LibMETIER.Statistiques.StatistiquesArchivesJoueur _stats;

    /// <summary>
    /// Per-match figures copied from the archive record. The plain double properties return these,
    /// while most *Str properties read _stats directly, so changing one of these does not change
    /// the matching text.
    /// </summary>
    private double _ptsMoyennes;

    private double _2ptsMoyennes;

    /// <summary>
    /// Percentage text such as "45.5%", or "-" when the record has no attempts for that shot type.
    /// </summary>
    private string _2ptsMoyennesStr;

    private double _3ptsMoyennes;

    private string _3ptsMoyennesStr;

    private double _lfMoyennes;

    private string _lfMoyennesStr;

    private double _rebondsDefMoyennes;

    private double _rebondsOffMoyennes;

    private double _interceptionsMoyennes;

    private double _passesDecisivesMoyennes;

    private double _contresMoyennes;

    private double _ballesPerduesMoyennes;

    private double _secondesMoyennes;

    private double _evaluationMoyenne;

    /// <summary>
    /// Period totals copied field by field from the archive record by the two statistics
    /// constructors.
    /// </summary>
    private int _nombrePoints;



    private int _nombreTirs2Reussis;

    private int _nombreTirs2Rates;

    private int _nombreTirs3Reussis;

    private int _nombreTirs3Rates;

    private int _nombreLfReussis;

    private int _nombreLfRates;

    private int _nombreRebondsDef;

    private int _nombreRebondsOff;

    private int _nombreInterceptions;

    private int _nombrePassesDecisives;

    private int _nombreContres;

    private int _nombreBallesPerdues;

    private int _nombreSecondes;

    private int _nombreEvaluationTotale;

    /// <summary>
    /// Bounds of the team spell, set by the period constructors and read only to build _saison.
    /// </summary>
    private DateTime debut;

    private DateTime fin;

    /// <summary>
    /// Link tags stored as ints and exposed as text through TagHyperlinkJoueur and
    /// TagHyperlinkEquipe.
    /// </summary>
    private int _tagHyperlinkJoueur;

    private int _tagHyperlinkEquipe;

    public string Saison
    {
        get
        {
            return this._saison;
        }
        set
        {
            this._saison = value;
        }
    }

    public string Nom
    {
        get
        {
            return this._nomClub;
        }
        set
        {
            this._nomClub = value;
        }
    }

    public int MJ
    {
        get
        {
            return this._mj;
        }
        set
        {
            this._mj = value;
        }
    }

    /// <summary>
    /// Games played is the same in both modes, so the same text goes in as both total and average.
    /// Header rows give an empty string.
    /// </summary>
    public string MJStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, this._mj.ToString(), this._mj.ToString());
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Stored per-match average that does not depend on the display mode. PointsStr reads _stats
    /// instead, so setting Points leaves PointsStr unchanged.
    /// </summary>
    public double Points
    {
        get
        {
            return this._ptsMoyennes;
        }
        set
        {
            this._ptsMoyennes = value;
        }
    }

    public string PointsStr
    {
        get
        {
            if (this._afficherStats)
            {
                // The integer period total is cast to double to match the average. The chosen
                // double is then formatted with ToString, so its decimal separator follows the
                // current culture.
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.PointsTotalPeriode, this._stats.PointsParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public string TroisPts
    {
        get
        {
            return this._3ptsMoyennesStr;
        }
        set
        {
            this._3ptsMoyennesStr = value;
        }
    }

    /// <summary>
    /// Percentage text has no total form, so the same text is returned in either display mode, or
    /// an empty string for header rows.
    /// </summary>
    public string TroisPtsStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.TroisPts;
            }
            return string.Empty;
        }
    }

    public string DeuxPts
    {
        get
        {
            return this._2ptsMoyennesStr;
        }
        set
        {
            this._2ptsMoyennesStr = value;
        }
    }

    public string DeuxPtsStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.DeuxPts;
            }
            return string.Empty;
        }
    }

    public string Lf
    {
        get
        {
            return this._lfMoyennesStr;
        }
        set
        {
            this._lfMoyennesStr = value;
        }
    }

    public string LfStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.Lf;
            }
            return string.Empty;
        }
    }

    public double RebondsDef
    {
        get
        {
            return this._rebondsDefMoyennes;
        }
        set
        {
            this._rebondsDefMoyennes = value;
        }
    }

    public string RebondsDefStr
    {
        get
        {
            // Same pattern as PointsStr: mode 1 shows the period's defensive rebound total and any
            // other mode shows the per-match figure.
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.RebondsDefensifsPeriode, this._stats.RebondsDefensifsParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public double RebondsOff
    {
        get
        {
            return this._rebondsOffMoyennes;
        }
        set
        {
            this._rebondsOffMoyennes = value;
        }
    }

    public string RebondsOffStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.RebondsOffensifsPeriode, this._stats.RebondsOffensifsParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Sums the two stored averages, for example 4.2 defensive plus 1.3 offensive gives 5.5.
    /// RebondsTotauxStr instead reads the record's own combined figures from _stats.
    /// </summary>
    public double RebondsTotaux
    {
        get
        {
            return this._rebondsDefMoyennes + this._rebondsOffMoyennes;
        }
    }

    public string RebondsTotauxStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.RebondsPeriodes, this._stats.RebondsParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public double Interception
    {
        get
        {
            return this._interceptionsMoyennes;
        }
        set
        {
            this._interceptionsMoyennes = value;
        }
    }

    public string InterceptionStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.InterceptionsPeriode, this._stats.InterceptionsParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public double Pd
    {
        get
        {
            return this._passesDecisivesMoyennes;
        }
        set
        {
            this._passesDecisivesMoyennes = value;
        }
    }

    public string PdStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.PassesDecisivesPeriode, this._stats.PassesDecisivesParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public double Contre
    {
        get
        {
            return this._contresMoyennes;
        }
        set
        {
            this._contresMoyennes = value;
        }
    }

    public string ContreStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.ContresPeriode, this._stats.ContresParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public double Bp
    {
        get
        {
            return this._ballesPerduesMoyennes;
        }
        set
        {
            this._ballesPerduesMoyennes = value;
        }
    }

    public string BpStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.BallesPerduesPeriode, this._stats.BallesPerduesParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public double SecondesMoyennes
    {
        get
        {
            return this._secondesMoyennes;
        }
        set
        {
            this._secondesMoyennes = value;
        }
    }

    public string MinStr
    {
        get
        {
            // Header rows return this empty string unchanged.
            string text = string.Empty;
            if (this._afficherStats)
            {
                // Splits the average seconds into whole minutes and leftover seconds. For 754.6 s,
                // floor(754.6 / 60) gives 12 minutes, then 754.6 - 720 = 34.6 rounds to 35, which
                // gives "12", the colon text, then "35".
                int num = Convert.ToInt32(Math.Floor(this.SecondesMoyennes / 60.0));
                // Math.Round with no mode rounds halves to even, so 34.5 leftover seconds become
                // 34, not 35.
                int num2 = Convert.ToInt32(Math.Round(this.SecondesMoyennes - (double)(num * 60), 0));
                // Seconds below 10 get a leading zero, so 65 s gives "1 : 05". This branch writes
                // the separator as a literal, while the other branch takes it from
                // Localisation.GetColon().
                if (num2 < 10)
                {
                    text = num.ToString() + " : 0" + num2.ToString();
                }
                else
                {
                    text = num.ToString() + Localisation.GetColon() + num2.ToString();
                }
                // In total mode the per-match time text is replaced by the period's total seconds
                // shown as minutes to one decimal. For example, 4530 s gives 75.5; any other mode
                // keeps the minute:second text built above.
                text = this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, Math.Round((double)this._stats.SecondesPeriode / 60.0, 1).ToString(), text);
            }
            return text;
        }
    }

    public double Evaluation
    {
        get
        {
            return this._evaluationMoyenne;
        }
        set
        {
            this._evaluationMoyenne = value;
        }
    }

    public string EvaluationStr
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.EvaluationPeriode, this._stats.EvaluationParMatchs).ToString();
            }
            return string.Empty;
        }
    }

    public LibMETIER.Joueurs.Joueur Joueur
    {
        get
        {
            return this._joueur;
        }
    }

    public LibMETIER.Equipes.Equipe EquipeObjet
    {
        get
        {
            return this._equipe;
        }
        set
        {
            this._equipe = value;
        }
    }

    public string TagHyperlinkEquipe
    {
        get
        {
            return this._tagHyperlinkEquipe.ToString();
        }
        set
        {
            // Convert.ToInt32 on a string turns null into 0 and throws FormatException on
            // non-numeric text.
            this._tagHyperlinkEquipe = Convert.ToInt32(value);
        }
    }

    public string TagHyperlinkJoueur
    {
        get
        {
            return this._tagHyperlinkJoueur.ToString();
        }
        set
        {
            this._tagHyperlinkJoueur = Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// Numeric form of the same total-or-average choice. Header rows give 0 here rather than empty
    /// text.
    /// </summary>
    public double Trois_pts_tentesCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.TirsA3ptsTentesPeriode, this._stats.TirsA3ptsTentesParMatchs);
            }
            return 0d;
        }
    }

    public double Trois_pts_reussisCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.TirsA3ptsReussisPeriode, this._stats.TirsA3ptsReussisParMatchs);
            }
            return 0d;
        }
    }

    public string Trois_pts_tentesStrCumuleOuMoyen
    {
        get
        {
            // The numeric getter already returns 0 for header rows. The flag check here turns that
            // into an empty string instead of "0".
            double troisPtsTentesCumuleOuMoyen = Trois_pts_tentesCumuleOuMoyen;
            if (this._afficherStats)
            {
                return troisPtsTentesCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public string Trois_pts_reussisStrCumuleOuMoyen
    {
        get
        {
            double troisPtsReussisCumuleOuMoyen = Trois_pts_reussisCumuleOuMoyen;
            if (this._afficherStats)
            {
                return troisPtsReussisCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public double Tir_tentesCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.TirsTentesPeriode, this._stats.TirsTentesParMatchs);
            }
            return 0d;
        }
    }

    public double Tir_reussisCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.TirsReussisPeriode, this._stats.TirsReussisParMatchs);
            }
            return 0d;
        }
    }

    public string Tir_tentesStrCumuleOuMoyen
    {
        get
        {
            // Same pattern as the three-point text above: the numeric choice is made first and is
            // returned as text only when statistics are shown.
            double tirTentesCumuleOuMoyen = Tir_tentesCumuleOuMoyen;
            if (this._afficherStats)
            {
                return tirTentesCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public string Tir_reussisStrCumuleOuMoyen
    {
        get
        {
            double tirReussisCumuleOuMoyen = Tir_reussisCumuleOuMoyen;
            if (this._afficherStats)
            {
                return tirReussisCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public double Lf_reussisCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.LFReussisPeriode, this._stats.LFReussisParMatchs);
            }
            return 0d;
        }
    }

    public double Lf_tentesCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.LFTentesPeriode, this._stats.LFTentesParMatchs);
            }
            return 0d;
        }
    }

    public string Lf_reussisStrCumuleOuMoyen
    {
        get
        {
            double lf_reussisCumuleOuMoyen = Lf_reussisCumuleOuMoyen;
            if (this._afficherStats)
            {
                return lf_reussisCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public string Lf_tentesStrCumuleOuMoyen
    {
        get
        {
            double lf_tentesCumuleOuMoyen = Lf_tentesCumuleOuMoyen;
            if (this._afficherStats)
            {
                return lf_tentesCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public double FautesProvoqueesCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                // Mode 1 gives the period's count of fouls drawn and any other mode gives the
                // per-match figure.
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.FautesProvoqueesPeriode, this._stats.FautesProvoqueesParMatchs);
            }
            return 0d;
        }
    }

    public string FautesProvoqueesStrCumuleOuMoyen
    {
        get
        {
            double fautesProvoqueesCumuleOuMoyen = this.FautesProvoqueesCumuleOuMoyen;
            if (this._afficherStats)
            {
                return fautesProvoqueesCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    public double FautesCumuleOuMoyen
    {
        get
        {
            if (this._afficherStats)
            {
                return this.AfficherLaStatistiqueVoulue(IHM_Memoire.TypeAffichageStatistiques, (double)this._stats.FautesPeriode, this._stats.FautesParMatchs);
            }
            return 0d;
        }
    }

    public string FautesStrCumuleOuMoyen
    {
        get
        {
            double fautesCumuleOuMoyen = this.FautesCumuleOuMoyen;
            if (this._afficherStats)
            {
                return fautesCumuleOuMoyen.ToString();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Header row for a team spell: only the period label, the team and its short name are filled,
    /// and statistics stay hidden.
    /// </summary>
    public ListCareerPlayer(DateTime debut, DateTime fin, int id_equipe)
    {
        try
        {
            this.debut = debut;
            this.fin = fin;
            // The period label is two month/year pairs joined by " - ". Each one is formatted with
            // the custom "MM/yyyy" pattern.
            this._saison = debut.ToString("MM/yyyy") + " - " + fin.ToString("MM/yyyy");
            this._id_equipe = id_equipe;
            // An exception thrown by this lookup or by reading NomCourtEquipe goes to the catch
            // below. The fields set before it are kept.
            this._equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(this._id_equipe);
            this._nomClub = this._equipe.NomCourtEquipe;
            // With statistics off, this row returns an empty string from every *Str getter and 0
            // from the numeric ones. _stats stays null.
            this._afficherStats = false;
            this.SetTagHyperlinks(id_equipe, 0);
        }
        catch (Exception exception)
        {
            // The exception is logged with the type name and ".ctor" and is not rethrown. The
            // caller gets a partly filled object whose remaining fields keep their defaults.
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    /// <summary>
    /// Statistics row for one archived record. Its name column is the competition (and phase), and
    /// it has no period label.
    /// </summary>
    public ListCareerPlayer(LibMETIER.Statistiques.StatistiquesArchivesJoueur statistiquesArchivesJoueur)
    {
        try
        {
            this._saison = string.Empty;
            this._joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(statistiquesArchivesJoueur.IdJoueur);
            // Friendly competitions get no phase text. Every other competition type looks up the
            // phase from the competition and phase ids.
            string text = (statistiquesArchivesJoueur.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE) ? LibSVC.Competitions.Competitions_SVC.RechercherPhaseFromChampionnat(statistiquesArchivesJoueur.IdCompetition, statistiquesArchivesJoueur.IdPhase, 0) : string.Empty;
            // The sex of the loaded player is one of the lookup keys, so the player lookup above
            // must succeed first.
            LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionDepuisLesParametres(statistiquesArchivesJoueur.IdCompetition, statistiquesArchivesJoueur.TypeCompetition, statistiquesArchivesJoueur.PaydId, this._joueur.EtatCivil.Sexe);
            // A friendly row that covers more than one match gets the plural resource string as
            // its name; with a single match the competition's own name is kept. The new name is
            // written into the returned competition object itself.
            if (competition is LibMETIER.Competitions.Amicaux.CompetitionAmicale && statistiquesArchivesJoueur.NbMatchsJoues > 1)
            {
                competition.NomCompetition = Localisation.GetStringFromResources("AMICAL_PLURIEL");
            }
            this._nomClub = competition.NomCompetition;
            // An empty phase leaves the competition name as it is; otherwise the phase is added
            // after it in parentheses.
            if (text.Length > 0)
            {
                this._nomClub = this._nomClub + " (" + text + ")";
            }
            // Statistics are switched on together with storing the record in _stats, which the
            // display getters then read.
            this._afficherStats = true;
            this._mj = statistiquesArchivesJoueur.NbMatchsJoues;
            this._stats = statistiquesArchivesJoueur;
            this._ptsMoyennes = statistiquesArchivesJoueur.PointsParMatchs;
            // A percentage is shown only when there were attempts. With attempts, a value of 45.5
            // gives "45.5%"; with none, the number is 0 and the text is "-".
            if (statistiquesArchivesJoueur.TirsTentesPeriode > 0)
            {
                this._2ptsMoyennes = statistiquesArchivesJoueur.PourcentageTirs;
                this._2ptsMoyennesStr = this._2ptsMoyennes + "%";
            }
            else
            {
                this._2ptsMoyennes = 0.0;
                this._2ptsMoyennesStr = "-";
            }
            if (statistiquesArchivesJoueur.TirsA3ptsTentesPeriode > 0)
            {
                this._3ptsMoyennes = statistiquesArchivesJoueur.PourcentageA3Pts;
                this._3ptsMoyennesStr = this._3ptsMoyennes + "%";
            }
            else
            {
                this._3ptsMoyennes = 0.0;
                this._3ptsMoyennesStr = "-";
            }
            if (statistiquesArchivesJoueur.LFTentesPeriode > 0)
            {
                this._lfMoyennes = statistiquesArchivesJoueur.PourcentageAuxLF;
                this._lfMoyennesStr = this._lfMoyennes + "%";
            }
            else
            {
                this._lfMoyennes = 0.0;
                this._lfMoyennesStr = "-";
            }
            this._rebondsDefMoyennes = statistiquesArchivesJoueur.RebondsDefensifsParMatchs;
            this._rebondsOffMoyennes = statistiquesArchivesJoueur.RebondsOffensifsParMatchs;
            this._interceptionsMoyennes = statistiquesArchivesJoueur.InterceptionsParMatchs;
            this._passesDecisivesMoyennes = statistiquesArchivesJoueur.PassesDecisivesParMatchs;
            this._contresMoyennes = statistiquesArchivesJoueur.ContresParMatchs;
            this._ballesPerduesMoyennes = statistiquesArchivesJoueur.BallesPerduesParMatchs;
            this._secondesMoyennes = statistiquesArchivesJoueur.SecondesParMatchs;
            this._evaluationMoyenne = statistiquesArchivesJoueur.EvaluationParMatchs;
            this._nombrePoints = statistiquesArchivesJoueur.PointsTotalPeriode;
            this._nombreTirs2Reussis = statistiquesArchivesJoueur.TirsReussisPeriode;
            this._nombreTirs2Rates = statistiquesArchivesJoueur.TirsTentesPeriode;
            this._nombreTirs3Reussis = statistiquesArchivesJoueur.TirsA3ptsReussisPeriode;
            this._nombreTirs3Rates = statistiquesArchivesJoueur.TirsA3ptsTentesPeriode;
            this._nombreLfReussis = statistiquesArchivesJoueur.LFReussisPeriode;
            this._nombreLfRates = statistiquesArchivesJoueur.LFTentesPeriode;
            this._nombreRebondsDef = statistiquesArchivesJoueur.RebondsDefensifsPeriode;
            this._nombreRebondsOff = statistiquesArchivesJoueur.RebondsOffensifsPeriode;
            this._nombreInterceptions = statistiquesArchivesJoueur.InterceptionsPeriode;
            this._nombrePassesDecisives = statistiquesArchivesJoueur.PassesDecisivesPeriode;
            this._nombreContres = statistiquesArchivesJoueur.ContresPeriode;
            this._nombreBallesPerdues = statistiquesArchivesJoueur.BallesPerduesPeriode;
            this._nombreSecondes = statistiquesArchivesJoueur.SecondesPeriode;
            this._nombreEvaluationTotale = statistiquesArchivesJoueur.EvaluationPeriode;
            // These rows get a new Equipe with IsEquipeActive set to false instead of a team from
            // the lookup, so EquipeObjet is set after this constructor completes.
            this._equipe = new LibMETIER.Equipes.Equipe
            {
                IsEquipeActive = false
            };
            // Links take both the team and player ids from the record, while the header
            // constructors pass 0 as the player id.
            this.SetTagHyperlinks(statistiquesArchivesJoueur.IdEquipe, statistiquesArchivesJoueur.IdJoueur);
        }
        catch (Exception exception)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    /// <summary>
    /// Period header and statistics in one row: the team lookup and label are done first, then the
    /// record's figures are copied as in the statistics-only constructor.
    /// </summary>
    public ListCareerPlayer(DateTime debut, DateTime fin, int id_equipe, LibMETIER.Statistiques.StatistiquesArchivesJoueur statistiquesArchivesJoueur)
    {
        try
        {
            this.debut = debut;
            this.fin = fin;
            this._saison = debut.ToString("MM/yyyy") + " - " + fin.ToString("MM/yyyy");
            this._id_equipe = id_equipe;
            this._equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(this._id_equipe);
            this._nomClub = this._equipe.NomCourtEquipe;
            this._afficherStats = false;
            // The header part runs first with statistics off. If a later lookup throws, the row is
            // left as a plain header with _afficherStats still false.
            this.SetTagHyperlinks(id_equipe, 0);
            this._joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(statistiquesArchivesJoueur.IdJoueur);
            // Here the phase is looked up for every competition type, friendlies included, with no
            // check on TypeCompetition.
            string text = LibSVC.Competitions.Competitions_SVC.RechercherPhaseFromChampionnat(statistiquesArchivesJoueur.IdCompetition, statistiquesArchivesJoueur.IdPhase, 0);
            LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionDepuisLesParametres(statistiquesArchivesJoueur.IdCompetition, statistiquesArchivesJoueur.TypeCompetition, statistiquesArchivesJoueur.PaydId, this._joueur.EtatCivil.Sexe);
            if (competition is LibMETIER.Competitions.Amicaux.CompetitionAmicale && statistiquesArchivesJoueur.NbMatchsJoues > 1)
            {
                competition.NomCompetition = Localisation.GetStringFromResources("AMICAL_PLURIEL");
            }
            // _nomClub keeps the team's short name and gets the phase added in parentheses when
            // one is found.
            if (text.Length > 0)
            {
                this._nomClub = this._nomClub + " (" + text + ")";
            }
            // Unlike the statistics-only constructor, _equipe keeps the team from the lookup, and
            // the links keep player id 0 from the header step.
            this._afficherStats = true;
            this._mj = statistiquesArchivesJoueur.NbMatchsJoues;
            this._stats = statistiquesArchivesJoueur;
            this._ptsMoyennes = statistiquesArchivesJoueur.PointsParMatchs;
            if (statistiquesArchivesJoueur.TirsTentesPeriode > 0)
            {
                this._2ptsMoyennes = statistiquesArchivesJoueur.PourcentageTirs;
                this._2ptsMoyennesStr = this._2ptsMoyennes + "%";
            }
            else
            {
                this._2ptsMoyennes = 0.0;
                this._2ptsMoyennesStr = "-";
            }
            if (statistiquesArchivesJoueur.TirsA3ptsTentesPeriode > 0)
            {
                this._3ptsMoyennes = statistiquesArchivesJoueur.PourcentageA3Pts;
                this._3ptsMoyennesStr = this._3ptsMoyennes + "%";
            }
            else
            {
                this._3ptsMoyennes = 0.0;
                this._3ptsMoyennesStr = "-";
            }
            if (statistiquesArchivesJoueur.LFTentesPeriode > 0)
            {
                this._lfMoyennes = statistiquesArchivesJoueur.PourcentageAuxLF;
                this._lfMoyennesStr = this._lfMoyennes + "%";
            }
            else
            {
                this._lfMoyennes = 0.0;
                this._lfMoyennesStr = "-";
            }
            this._rebondsDefMoyennes = statistiquesArchivesJoueur.RebondsDefensifsParMatchs;
            this._rebondsOffMoyennes = statistiquesArchivesJoueur.RebondsOffensifsParMatchs;
            this._interceptionsMoyennes = statistiquesArchivesJoueur.InterceptionsParMatchs;
            this._passesDecisivesMoyennes = statistiquesArchivesJoueur.PassesDecisivesParMatchs;
            this._contresMoyennes = statistiquesArchivesJoueur.ContresParMatchs;
            this._ballesPerduesMoyennes = statistiquesArchivesJoueur.BallesPerduesParMatchs;
            this._secondesMoyennes = statistiquesArchivesJoueur.SecondesParMatchs;
            this._evaluationMoyenne = statistiquesArchivesJoueur.EvaluationParMatchs;
            this._nombrePoints = statistiquesArchivesJoueur.PointsTotalPeriode;
            this._nombreTirs2Reussis = statistiquesArchivesJoueur.TirsReussisPeriode;
            this._nombreTirs2Rates = statistiquesArchivesJoueur.TirsTentesPeriode;
            this._nombreTirs3Reussis = statistiquesArchivesJoueur.TirsA3ptsReussisPeriode;
            this._nombreTirs3Rates = statistiquesArchivesJoueur.TirsA3ptsTentesPeriode;
            this._nombreLfReussis = statistiquesArchivesJoueur.LFReussisPeriode;
            this._nombreLfRates = statistiquesArchivesJoueur.LFTentesPeriode;
            this._nombreRebondsDef = statistiquesArchivesJoueur.RebondsDefensifsPeriode;
            this._nombreRebondsOff = statistiquesArchivesJoueur.RebondsOffensifsPeriode;
            this._nombreInterceptions = statistiquesArchivesJoueur.InterceptionsPeriode;
            this._nombrePassesDecisives = statistiquesArchivesJoueur.PassesDecisivesPeriode;
            this._nombreContres = statistiquesArchivesJoueur.ContresPeriode;
            this._nombreBallesPerdues = statistiquesArchivesJoueur.BallesPerduesPeriode;
            this._nombreSecondes = statistiquesArchivesJoueur.SecondesPeriode;
            this._nombreEvaluationTotale = statistiquesArchivesJoueur.EvaluationPeriode;
        }
        catch (Exception exception)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    private void SetTagHyperlinks(int id_equipe, int id_joueur)
    {
    }

    /// <summary>
    /// Chooses by display mode: 1 returns the total, while 0 and any other byte return the
    /// per-match value. For example, mode 1 with (120, 8.0) gives 120, and mode 0 gives 8.0.
    /// </summary>
    private double AfficherLaStatistiqueVoulue(byte type, double value_total, double value_moyenne)
    {
        double result = 0.0;
        switch (type)
        {
            case 1:
                result = value_total;
                break;
            case 0:
            default:
                result = value_moyenne;
                break;
        }
        return result;
    }

    /// <summary>
    /// Text form of the overload above with the same mode mapping. It is used where both values are
    /// already strings, such as games played and minutes.
    /// </summary>
    private string AfficherLaStatistiqueVoulue(byte type, string value_total, string value_moyenne)
    {
        string result = string.Empty;
        switch (type)
        {
            case 1:
                result = value_total;
                break;
            case 0:
            default:
                result = value_moyenne;
                break;
        }
        return result;
    }
}
