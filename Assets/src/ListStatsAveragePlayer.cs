/*
 * Builds one display row of a player's averaged statistics. The constructor resolves the team from
 * the stats record's team id and the player from the given id through the service lookups, stores
 * the position and height text, then sets the hyperlink tags. The statistic properties hold no
 * values of their own. Every read forwards to the wrapped stats object together with the shared
 * display mode in IHM_Memoire, so a row shows whatever that mode is at the moment it is read.
 * Exceptions in the constructor are logged rather than thrown, which can leave a partly filled
 * row.
 */
using LibMEMOIRE.Partie;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;

public class ListStatsAveragePlayer
{
    private LibMETIER.Equipes.Equipe _equipe;
    private LibMETIER.Joueurs.Joueur _joueur;
    private LibMETIER.Statistiques.StatistiquesMoyennes _stats;
    private string _poste;
    private string _taille;
    /// <summary>
    /// Both tags stay 0 unless SetTagHyperlinks marks the row with 10. They are exposed as strings
    /// through TagHyperlinkJoueur and TagHyperlinkEquipe.
    /// </summary>
    private int _tagHyperlinkJoueur;
    private int _tagHyperlinkEquipe;

    /// <summary>
    /// The order matters: _joueur must be loaded before _poste and _taille, which read its
    /// aptitudes and civil state, and _equipe must be loaded before the tag step. If any lookup or
    /// dereference throws, the catch logs the type with ".ctor" and every later field keeps its
    /// default. For example, a null _joueur leaves _poste and _taille null and both tags at 0.
    /// </summary>
    public ListStatsAveragePlayer(int id_joueur, LibMETIER.Statistiques.StatistiquesMoyennes stats)
    {
        try
        {
            _equipe = Equipes_SVC.RechercherEquipeParId(stats.Id_equipe);
            _stats = stats;
            _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
            _poste = Joueurs_SVC.GetPosteString(_joueur.Aptitudes);
            _taille = Joueurs_SVC.GetTailleString((int)_joueur.EtatCivil.Taille, true, false);

            // The tags come from the team named by the stats record (stats.Id_equipe), not from
            // any team stored on the player object.
            SetTagHyperlinks(_equipe.IdEquipe);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }
    /// <summary>
    /// Both tags become 10 only when three things hold: forced no-tag mode is off, the id is
    /// positive, and the id equals Partie_Memoire.Equipe_id or EquipeNationaleId. In every other
    /// case they keep their current value, normally 0. The id &gt; 0 test stops an id of 0 from
    /// matching a Partie_Memoire id that is also 0. For example, the Partie_Memoire.Equipe_id team
    /// gives "10" and an id of 0 gives "0".
    /// </summary>
    private void SetTagHyperlinks(int id_equipe)
    {
        if (!LibMEMOIRE.IHM.IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN)
        {
            if (id_equipe > 0)
            {
                if (id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    _tagHyperlinkEquipe = 10;
                    _tagHyperlinkJoueur = 10;
                }
            }
        }
    }

    /// <summary>
    /// TEXT FIELD
    /// </summary>
    public LibMETIER.Geographie.Pays PaysObjet
    {
        // The country is not stored: each read looks up the player's nationality through Pays_SVC.
        // This needs _joueur, so the read throws if the constructor never loaded the player.
        get
        {
            return Pays_SVC.RechercherPaysParId(_joueur.EtatCivil.Nationalite);
        }
        set
        {

        }
    }
    /// <summary>
    /// This is the text stored at construction. Setting it changes only the displayed text, not the
    /// player's aptitudes, so PosteSort still sorts by the real aptitude.
    /// </summary>
    public string Poste
    {
        get
        {
            return _poste;
        }
        set
        {
            _poste = value;
        }
    }
    /// <summary>
    /// A numeric key for sorting by position. It is the main aptitude cast to int, read live from
    /// the player rather than from the stored Poste text.
    /// </summary>
    public int PosteSort
    {
        get
        {
            return (int)_joueur.Aptitudes.GetAptitudePrincipale();
        }
    }
    /// <summary>
    /// This is the height text stored at construction from the player's height converted to int.
    /// Setting it changes the display text only.
    /// </summary>
    public string Taille
    {
        get
        {
            return _taille;
        }
        set
        {
            _taille = value;
        }
    }
    /// <summary>
    /// Replacing the stats object changes every statistic property below at once, because they all
    /// read _stats. The team, player and tags are not recomputed.
    /// </summary>
    public LibMETIER.Statistiques.StatistiquesMoyennes Stats
    {
        get
        {
            return _stats;
        }
        set
        {
            _stats = value;
        }
    }
    /// <summary>
    /// A new player is picked up by PaysObjet and PosteSort, which read _joueur live. Poste and
    /// Taille keep the text computed for the old player.
    /// </summary>
    public LibMETIER.Joueurs.Joueur JoueurObjet
    {
        get
        {
            return _joueur;
        }
        set
        {
            _joueur = value;
        }
    }
    /// <summary>
    /// Setting a new team does not rerun SetTagHyperlinks, so the tags still reflect the team used
    /// at construction.
    /// </summary>
    public LibMETIER.Equipes.Equipe EquipeObjet
    {
        get
        {
            return _equipe;
        }
        set
        {
            _equipe = value;
        }
    }
    /// <summary>
    /// The getter gives "0" or "10" as set above. The setter parses with Convert.ToInt32, so a
    /// non-numeric string throws FormatException and null becomes 0.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        get
        {
            return _tagHyperlinkEquipe.ToString();
        }
        set
        {
            _tagHyperlinkEquipe = Convert.ToInt32(value);
        }
    }
    /// <summary>
    /// This uses the same string conversion as TagHyperlinkEquipe, and both tags are always set
    /// together in SetTagHyperlinks.
    /// </summary>
    public string TagHyperlinkJoueur
    {
        get
        {
            return _tagHyperlinkJoueur.ToString();
        }
        set
        {
            _tagHyperlinkJoueur = Convert.ToInt32(value);
        }
    }
    /// <summary>
    /// Starter and match counts come back as int. Most statistics below come back as double, each
    /// with a Str twin that returns text from the matching stats method.
    /// </summary>
    public int Nb_StarterCumuleOuMoyen
    {
        get
        {
            return _stats.Nb_StarterCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public int Nb_matchCumuleOuMoyen
    {
        get
        {
            return _stats.Nb_matchCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Lf_reussisCumuleOuMoyen
    {
        get
        {
            return _stats.Lf_reussisCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Lf_tentesCumuleOuMoyen
    {
        get
        {
            return _stats.Lf_tentesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Lf_reussisStrCumuleOuMoyen
    {
        get
        {
            return _stats.Lf_reussisStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Lf_tentesStrCumuleOuMoyen
    {
        get
        {
            return _stats.Lf_tentesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PointsCumuleOuMoyen
    {
        get
        {
            return _stats.PointsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PointsStrCumuleOuMoyen
    {
        get
        {
            return _stats.PointsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PourcentageCumuleOuMoyen
    {
        get
        {
            return _stats.PourcentageCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PourcentageStrCumuleOuMoyen
    {
        get
        {
            return _stats.PourcentageStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Tir_tentesCumuleOuMoyen
    {
        get
        {
            return _stats.Tir_tentesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Tir_reussisCumuleOuMoyen
    {
        get
        {
            return _stats.Tir_reussisCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Trois_pts_tentesCumuleOuMoyen
    {
        get
        {
            return _stats.Trois_pts_tentesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Trois_pts_reussisCumuleOuMoyen
    {
        get
        {
            return _stats.Trois_pts_reussisCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Tir_tentesStrCumuleOuMoyen
    {
        get
        {
            return _stats.Tir_tentesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Tir_reussisStrCumuleOuMoyen
    {
        get
        {
            return _stats.Tir_reussisStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Trois_pts_tentesStrCumuleOuMoyen
    {
        get
        {
            return _stats.Trois_pts_tentesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Trois_pts_reussisStrCumuleOuMoyen
    {
        get
        {
            return _stats.Trois_pts_reussisStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double Pourcentage3ptsCumuleOuMoyen
    {
        get
        {
            return _stats.Pourcentage3ptsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string Pourcentage3ptsStrCumuleOuMoyen
    {
        get
        {
            return _stats.Pourcentage3ptsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    /// <summary>
    /// The 2-point, 3-point and free-throw combined values exist only in string form here, with no
    /// double counterpart in this class.
    /// </summary>
    public string _2ptsCumuleOuMoyen
    {
        get
        {
            return _stats._2ptsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string _3ptsCumuleOuMoyen
    {
        get
        {
            return _stats._3ptsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string _LfCumuleOuMoyen
    {
        get
        {
            return _stats._LfCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }

    public double PourcentageLfCumuleOuMoyen
    {
        get
        {
            return _stats.PourcentageLfCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PourcentageLfStrCumuleOuMoyen
    {
        get
        {
            return _stats.PourcentageLfStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double PassesDecisivesCumuleOuMoyen
    {
        get
        {
            return _stats.PassesDecisivesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string PassesDecisivesStrCumuleOuMoyen
    {
        get
        {
            return _stats.PassesDecisivesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double ContresCumuleOuMoyen
    {
        get
        {
            return _stats.ContresCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double RebondsOffCumuleOuMoyen
    {
        get
        {
            return _stats.RebondsOffCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double RebondsDefCumuleOuMoyen
    {
        get
        {
            return _stats.RebondsDefCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string RebondsDefStrCumuleOuMoyen
    {
        get
        {
            return _stats.RebondsDefStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string ContresStrCumuleOuMoyen
    {
        get
        {
            return _stats.ContresStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string RebondsOffStrCumuleOuMoyen
    {
        get
        {
            return _stats.RebondsOffStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    /// <summary>
    /// This property's name differs from the stats method it calls: it reads
    /// RebondsStrCumuleOuMoyen, just as RebondsTotauxCumuleOuMoyen reads RebondsCumuleOuMoyen.
    /// </summary>
    public string RebondsTotauxStrCumuleOuMoyen
    {
        get
        {
            return _stats.RebondsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double RebondsTotauxCumuleOuMoyen
    {
        get
        {
            return _stats.RebondsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double BallesPerduesCumuleOuMoyen
    {
        get
        {
            return _stats.BallesPerduesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string BallesPerduesStrCumuleOuMoyen
    {
        get
        {
            return _stats.BallesPerduesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double EvaluationCumuleOuMoyen
    {
        get
        {
            return _stats.EvaluationCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string EvaluationStrCumuleOuMoyen
    {
        get
        {
            return _stats.EvaluationStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double InterceptionsCumuleOuMoyen
    {
        get
        {
            return _stats.InterceptionsCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string InterceptionsStrCumuleOuMoyen
    {
        get
        {
            return _stats.InterceptionsStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double FautesCumuleOuMoyen
    {
        get
        {
            return _stats.FautesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public double FautesProvoqueesCumuleOuMoyen
    {
        get
        {
            return _stats.FautesProvoqueesCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string FautesProvoqueesStrCumuleOuMoyen
    {
        get
        {
            return _stats.FautesProvoqueesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string FautesStrCumuleOuMoyen
    {
        get
        {
            return _stats.FautesStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }

    /// <summary>
    /// Minutes have three forms: a double, a decimal-point string (NombreDeMinutesAVirgule) and the
    /// _MinuteStr text, each from its own stats method.
    /// </summary>
    public double MinuteCumuleOuMoyen
    {
        get
        {
            return _stats.MinuteCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string NombreDeMinutesAVirguleStrCumuleOuMoyen
    {
        get
        {
            return _stats.NombreDeMinutesAVirguleStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    public string _MinuteStrCumuleOuMoyen
    {
        get
        {
            return _stats._MinuteStrCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
        }
    }
    /// <summary>
    /// This is a method rather than a property, so it is not read the way the column properties
    /// are. The stats object receives IHM_Memoire.TypeAffichageStatistiques, the same mode the
    /// properties pass.
    /// </summary>
    public double NoteDefenseCumuleOuMoyen(byte type_affichage)
    {
        return _stats.NoteDefenseCumuleOuMoyen(LibMEMOIRE.IHM.IHM_Memoire.TypeAffichageStatistiques);
    }
}
