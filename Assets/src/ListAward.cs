/*
 * Wraps one individual award for display. Through the services it resolves the team and
 * competition the award refers to, the season text and a localized award name. The player and
 * coach constructors chain to the shared one, whose body runs first, and only then record the
 * holder that IsRecompenseJoueur, IsRecompenseCoach and Nom read. Hyperlink tags are kept as ints
 * and exposed as strings. A lookup failure is logged, not rethrown.
 */
using Assets.Models;
using LibDAO;
using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Recompenses;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using System;

public class ListAward
{
    LibMETIER.Recompenses.RecompenseIndividuelle _recompense;
    string _saison;

    LibMETIER.Joueurs.Joueur _joueur;
    LibMETIER.Coachs.Coach _coach;

    string _nomRecompense;

    LibMETIER.Equipes.Equipe _equipeObjet;
    LibMETIER.Competitions.Competition _competitionObjet;

    private int _tagHyperlinkCompetition;
    private int _tagHyperlinkEquipe;
    private int _tagHyperlinkJoueur;
    private int _tagHyperlinkCoach;

    /// <summary>
    /// j.EtatCivil.Sexe is evaluated for the chained call, outside the shared constructor's try
    /// block, so a null player throws to the caller instead of being logged.
    /// </summary>
    public ListAward(LibMETIER.Joueurs.Joueur j, RecompenseIndividuelleJoueur recompense)
        : this(recompense, j.EtatCivil.Sexe)
    {
        this._joueur = j;
    }
    /// <summary>
    /// c.Sexe is likewise read outside the try, and _coach is set even when the shared constructor
    /// has logged a failure.
    /// </summary>
    public ListAward(LibMETIER.Coachs.Coach c, RecompenseIndividuelleCoach recompense)
        : this(recompense, c.Sexe)
    {
        this._coach = c;
    }
    /// <summary>
    /// Called directly, it sets neither holder, so IsRecompenseJoueur and IsRecompenseCoach are
    /// both false and Nom is empty.
    /// </summary>
    public ListAward(LibMETIER.Recompenses.RecompenseIndividuelle recompense, byte sexe)
    {
        try
        {
            this._recompense = recompense;
            this._equipeObjet = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(recompense.Id_equipe);
            this._competitionObjet = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionDepuisLesParametres(recompense.Id_competition, (byte)CompetitionType.INCONNU, 0, sexe);
            this._saison = LibSVC.Recompenses.Recompenses_SVC.RechercherSaisonAAfficher(_competitionObjet, recompense);

            this._nomRecompense = LibSVC.Recompenses.Recompenses_SVC.RechercherLeNomDeLaRecompense(recompense, true);
            // A monthly award with Mois 3 looks up key DATE_MOIS_3 and becomes "Name (<month
            // text>)". A daily one with Journee 5 becomes "Name (<JOURNEE text> 5)", and a weekly
            // one reuses Journee with another label. Other periodicities keep the plain name.
            if (recompense.Periodicite == (byte)Periodicite.MENSUELLE)
            {
                this.NomRecompense = this.NomRecompense + " (" + Localisation.GetStringFromResources("DATE_MOIS_" + recompense.Mois) + ")";
            }
            else if (recompense.Periodicite == (byte)Periodicite.JOURNALIER)
            {
                this.NomRecompense = this.NomRecompense + " (" + Localisation.GetStringFromResources("JOURNEE") + " " + recompense.Journee + ")";
            }
            else if (recompense.Periodicite == (byte)Periodicite.HEBDOMADAIRE)
            {
                this.NomRecompense = this.NomRecompense + " (" + Localisation.GetStringFromResources("LIGUE_TYPE_TOP_SEMAINE") + " " + recompense.Journee + ")";
            }

            // Reads IdEquipe and Id from the lookup results, so a null result from either throws
            // here and lands in the catch, leaving every tag at 0.
            SetTagHyperlinks(_equipeObjet.IdEquipe, _competitionObjet.Id);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    /// <summary>
    /// Only the team tag is set here, and only while IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN is
    /// false, the id is positive and it equals Partie_Memoire.Equipe_id or
    /// Partie_Memoire.EquipeNationaleId. The other tags change only through their setters.
    /// </summary>
    private void SetTagHyperlinks(int id_equipe, int id_competition)
    {
        if (!IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN)
        {
            // [PRIORITE 1] equipe
            if (id_equipe > 0)
            {
                if (id_equipe == Partie_Memoire.Equipe_id
                    || id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    this._tagHyperlinkEquipe = (int)HyperlinkType.JOUEUR_ET_COACH_PAS_CHANGE_EQUIPE;
                }
            }
        }
    }

    public string Saison
    {
        get { return this._saison; }
        set { this._saison = value; }
    }

    public LibMETIER.Recompenses.RecompenseIndividuelle Recompense
    {
        get { return this._recompense; }
        set { this._recompense = value; }
    }

    /// <summary>
    /// The setter parses with Convert.ToInt32: null gives 0 and a non-numeric string throws
    /// FormatException. The other tag properties work the same way.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        get { return this._tagHyperlinkEquipe.ToString(); }
        set { this._tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    public string TagHyperlinkCompetition
    {
        get { return this._tagHyperlinkCompetition.ToString(); }
        set { this._tagHyperlinkCompetition = Convert.ToInt32(value); }
    }
    public string TagHyperlinkCoach
    {
        get { return this._tagHyperlinkCoach.ToString(); }
        set { this._tagHyperlinkCoach = Convert.ToInt32(value); }
    }
    public string TagHyperlinkJoueur
    {
        get { return this._tagHyperlinkJoueur.ToString(); }
        set { this._tagHyperlinkJoueur = Convert.ToInt32(value); }
    }

    public bool IsRecompenseJoueur
    {
        get { return this._joueur != null; }
    }
    public bool IsRecompenseCoach
    {
        get { return this._coach != null; }
    }
    public LibMETIER.Competitions.Competition CompetitionObjet
    {
        get { return this._competitionObjet; }
        set { this._competitionObjet = value; }
    }
    public LibMETIER.Equipes.Equipe EquipeObjet
    {
        get { return this._equipeObjet; }
        set { this._equipeObjet = value; }
    }
    public string NomRecompense
    {
        get { return this._nomRecompense; }
        set { this._nomRecompense = value; }
    }

    public LibMETIER.Joueurs.Joueur JoueurObjet
    {
        get { return this._joueur; }
    }
    public LibMETIER.Coachs.Coach CoachObjet
    {
        get { return this._coach; }
    }
    /// <summary>
    /// Returns the player name, else the coach name, else an empty string.
    /// </summary>
    public string Nom
    {
        get
        {
            if (this._joueur != null)
            {
                return this._joueur.EtatCivil.Joueur_nom;
            }
            else if (this._coach != null)
            {
                return this._coach.Nom;
            }

            return string.Empty;
        }
    }
}
