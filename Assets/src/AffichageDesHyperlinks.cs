using Assets.Scripts.Links;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.IHM;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Permet de représenter un hyperlink
/// Le compo d'affichage ne sait absolument pas qu'il s'agit d'un hyperlink, ce n'est donc nullement spécifique aux ui
/// </summary>
public class AffichageDesHyperlinks
{
    private const string nomClasse = "AffichageDesHyperlinks";
    /// <summary>
    /// L'id dans la phrase
    /// </summary>
    private string linkID;
    /// <summary>
    /// Le texte a remplacer dans le texte
    /// </summary>
    private string texteARemplacer;

    /// <summary>
    /// Le texte de remplacement 
    /// </summary>
    private string texteRemplacement;

    /// <summary>
    /// Le lien clic gauche
    /// </summary>
    private ClickEventHyperlink leftClick;

    /// <summary>
    /// Le lien clic droit
    /// </summary>
    private ClickEventHyperlink rightClick;

    /// <summary>
    /// Le lien mouse enter
    /// </summary>
    private ClickEventHyperlink mouseEnter;

    /// <summary>
    /// Le lien mouse leave
    /// </summary>
    private ClickEventHyperlink mouseLeave;

    /// <summary>
    /// Le tag associe
    /// </summary>
    private System.Object tag;

    /// <summary>
    /// Voir les types d'hyperlinks dans SentencesProvider : 
    /// - 1 : JOUEUR
    /// - 2 : EQUIPE 
    /// - 3 : COACH
    /// - 4 : COMPETITION
    /// - 5 : SCORE
    /// - 6 : PHASE DE COMPETITION
    /// </summary>
    private byte _typeHyperlink;

    /// <summary>
    /// Indique si l'hyperlink peut etre actif ou non
    /// </summary>
    private bool isEnabled;

    /// <summary>
    /// Indique si on doit effectuer une redirection automatique de l'hyperlink
    /// </summary>
    private bool _forcerHyperlinkTagAucun;

    /// <summary>
    /// Précisez la manière dont l'hyperlink sera affiché
    /// </summary>
    private HyperlinkStyle _style;

    /// <summary>
    /// Constructeur par initialisation
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="texte_remplacement"></param>
    /// <param name="lien"></param>
    /// <param name="tag"></param>
    // Types d'image de GridInfoController.Init et tailles de texte des liens.
    public enum DEFAULT_IMAGE_TYPE { JOUEUR, CLUB, COMPETITION, COACH }
    public enum TAILLE_FONT { NORMALE }

    public AffichageDesHyperlinks(string texte_a_remplacer, string texte_remplacement, ClickEventHyperlink lien = null, System.Object tag = null, byte typeHyperlink = 0, bool is_enabled = true, bool forcer_hyperlink_tag_aucun = true, ClickEventHyperlink lienClicDroit = null, HyperlinkStyle style = HyperlinkStyle.Default)
    {
        // Mouse enter and leave are not constructor parameters; the factory methods below assign
        // them after construction.
        this.texteARemplacer = texte_a_remplacer;
        this.texteRemplacement = texte_remplacement;
        this.leftClick = lien;
        this.tag = tag;
        this._typeHyperlink = typeHyperlink;
        this.isEnabled = is_enabled;
        this._forcerHyperlinkTagAucun = forcer_hyperlink_tag_aucun;
        this.rightClick = lienClicDroit;
        this._style = style;

        this.mouseEnter = null;
        this.mouseLeave = null;
    }

    /// <summary>
    /// L'id dans la phrase
    /// </summary>
    public string LinkID
    {
        get
        {
            return linkID;
        }
        set
        {
            linkID = value;
        }
    }
    /// <summary>
    /// Le texte a remplacer dans le texte
    /// </summary>
    public string TexteARemplacer
    {
        get
        {
            return texteARemplacer;
        }
        set
        {
            texteARemplacer = value;
        }
    }

    /// <summary>
    /// Le texte de remplacement 
    /// </summary>
    public string TexteRemplacement
    {
        get
        {
            return texteRemplacement;
        }
        set
        {
            texteRemplacement = value;
        }
    }

    /// <summary>
    /// Le lien clic gauche
    /// </summary>
    public ClickEventHyperlink LeftClick
    {
        get
        {
            return leftClick;
        }
        set
        {
            leftClick = value;
        }
    }

    /// <summary>
    /// Le lien clic droit
    /// </summary>
    public ClickEventHyperlink RightClick
    {
        get
        {
            return rightClick;
        }
        set
        {
            rightClick = value;
        }
    }

    /// <summary>
    /// Le lien mouse enter
    /// </summary>
    public ClickEventHyperlink MouseEnter
    {
        get
        {
            return mouseEnter;
        }
        set
        {
            mouseEnter = value;
        }
    }

    /// <summary>
    /// Le lien mouse leave
    /// </summary>
    public ClickEventHyperlink MouseLeave
    {
        get
        {
            return mouseLeave;
        }
        set
        {
            mouseLeave = value;
        }
    }

    /// <summary>
    /// Le tag associe
    /// </summary>
    public System.Object Tag
    {
        get
        {
            return tag;
        }
        set
        {
            tag = value;
        }
    }

    /// <summary>
    /// Voir les types d'hyperlinks dans SentencesProvider : 
    /// - 1 : JOUEUR
    /// - 2 : EQUIPE 
    /// - 3 : COACH
    /// - 4 : COMPETITION
    /// - 5 : SCORE
    /// - 6 : PHASE DE COMPETITION
    /// </summary>
    public byte TypeHyperlink
    {
        get
        {
            return _typeHyperlink;
        }
        set
        {
            _typeHyperlink = value;
        }
    }
    /// <summary>
    /// Indique si l'hyperlink peut etre actif ou non
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
        set
        {
            isEnabled = value;
        }
    }

    /// <summary>
    /// Indique si on doit effectuer une redirection automatique de l'hyperlink
    /// </summary>
    public bool ForcerHyperlinkTagAucun
    {
        get
        {
            return _forcerHyperlinkTagAucun;
        }
        set
        {
            _forcerHyperlinkTagAucun = value;
        }
    }

    /// <summary>
    /// Précisez la manière dont l'hyperlink sera affiché
    /// </summary>
    public HyperlinkStyle Style
    {
        get
        {
            return _style;
        }
        set
        {
            _style = value;
        }
    }

    /// <summary>
    /// Affichage pour les tableaux à deux dimension
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Shows the placeholder and its replacement, e.g. "{0} - Paris", so entries can be told
        // apart when listed.
        return this.texteARemplacer + " - " + this.texteRemplacement;
    }

    #region Statics

    /// <summary>
    /// Permet d'ajouter une compétition en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_competition"></param>
    /// <returns></returns>
    public static void AjouterUneCompetition(string texte_a_remplacer, int id_competition, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        // The looked-up competition goes straight to the overload below, which reads its fields
        // without a null check.
        LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
        AjouterUneCompetition(texte_a_remplacer, competition, ref liste, forcer_hyperlink_tag_aucun, abrev);
    }

    /// <summary>
    /// Permet d'ajouter une compétition en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="compet"></param>
    /// <param name="abrev"></param>
    /// <returns></returns>
    public static void AjouterUneCompetition(string texte_a_remplacer, LibMETIER.Competitions.Competition competition, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        // The type code 4 must match the competition code read in
        // FaireLaCorrespondanceDepuisLesLiens, and the tag carries the competition id for the
        // handlers.
        AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer
                , (abrev ? competition.AbrevChamp.ToUpperInvariant() : competition.NomCompetition)
                , new ClickEventHyperlink(GameController.This.afficher_ligue_Hyperlink)
                , competition.Id
                , 4
                , HyperlinkActiveCompetitionConverter.IsCompetitionCliquable(competition)
                , forcer_hyperlink_tag_aucun
                , (ClickEventHyperlink)new ClickEventHyperlink(GameController.This.clic_droit_competition)
                , style: HyperlinkStyle.Default);
        // Hover handlers are attached here because the constructor always leaves them null.
        lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideChampionnat);
        lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideCompetition);

        liste.Add(lien);
    }

    /// <summary>
    /// Permet d'ajouter une compétition et la phase en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_competition"></param>
    /// <param name="id_phase"></param>
    /// <param name="liste"></param>
    /// <param name="forcer_hyperlink_tag_aucun"></param>
    /// <param name="abrev"></param>
    public static void AjouterUneCompetitionPhase(string texte_a_remplacer, int id_competition, int id_phase, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
        AjouterUneCompetitionPhase(texte_a_remplacer, competition, id_phase, ref liste, forcer_hyperlink_tag_aucun, abrev);
    }

    /// <summary>
    /// Permet d'ajouter une compétition et la phase en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="competition"></param>
    /// <param name="id_phase"></param>
    /// <param name="liste"></param>
    /// <param name="forcer_hyperlink_tag_aucun"></param>
    /// <param name="abrev"></param>
    public static void AjouterUneCompetitionPhase(string texte_a_remplacer, LibMETIER.Competitions.Competition competition, int id_phase, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        // The phase label is only appended when it is non-empty, e.g. "Ligue" and "Poule A" give
        // "Ligue - Poule A", while an empty label gives just "Ligue".
        string label_phase = LibSVC.Competitions.Phases.Phases_SVC.RechercherNomDelaPhase(competition, id_phase, false);

        // This uses the same type code 4 and the same handlers as a plain competition, so a click
        // opens the competition, not the phase.
        AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer
                , ((abrev ? competition.AbrevChamp.ToUpperInvariant() : competition.NomCompetition) + (label_phase.Length > 0 ? " - " + label_phase : string.Empty))
                , new ClickEventHyperlink(GameController.This.afficher_ligue_Hyperlink)
                , competition.Id
                , 4
                , HyperlinkActiveCompetitionConverter.IsCompetitionCliquable(competition)
                , forcer_hyperlink_tag_aucun
                , (ClickEventHyperlink)new ClickEventHyperlink(GameController.This.clic_droit_competition)
                , style: HyperlinkStyle.Default);
        lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideChampionnat);
        lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideCompetition);
        liste.Add(lien);
    }

    /// <summary>
    /// Permet d'ajouter un joueur en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_joueur"></param>
    /// <returns></returns>
    public static void AjouterUnJoueur(string texte_a_remplacer, int id_joueur, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
        AjouterUnJoueur(texte_a_remplacer, joueur, ref liste, forcer_hyperlink_tag_aucun, abrev);
    }

    /// <summary>
    /// Permet d'ajouter un joueur en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="joueur"></param>
    /// <param name="abrev"></param>
    /// <returns></returns>
    public static void AjouterUnJoueur(string texte_a_remplacer, LibMETIER.Joueurs.Joueur joueur, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        // The tag is the player id taken from EtatCivil, and type code 1 marks a player link.
        AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer, (abrev ? joueur.EtatCivil.NomCourt : joueur.EtatCivil.NomComplet)
                , new ClickEventHyperlink(GameController.This.afficher_joueur_detail_Hyperlink)
                , joueur.EtatCivil.IdJoueur
                , 1
                , HyperlinkActiveJoueurConverter.IsJoueurCliquable(joueur)
                , forcer_hyperlink_tag_aucun
                , (ClickEventHyperlink)new ClickEventHyperlink(GameController.This.clic_droit_joueur)
                , style: HyperlinkStyle.Default);
        lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideJoueur);
        lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideJoueur);
        liste.Add(lien);
    }

    /// <summary>
    /// Permet d'ajouter le coach en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_coach"></param>
    /// <returns></returns>
    public static void AjouterUnCoach(string texte_a_remplacer, int id_coach, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        LibMETIER.Coachs.Coach coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(id_coach);
        AjouterUnCoach(texte_a_remplacer, coach, ref liste, forcer_hyperlink_tag_aucun, abrev);
    }

    /// <summary>
    /// Permet d'ajouter le coach en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="coach"></param>
    /// <returns></returns>
    public static void AjouterUnCoach(string texte_a_remplacer, LibMETIER.Coachs.Coach coach, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false, bool abrev = false)
    {
        // The tag is the coach id, and type code 3 marks a coach link.
        AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer, (abrev ? coach.NomCourt : coach.NomComplet)
                , new ClickEventHyperlink(GameController.This.afficher_coach_detail_Hyperlink)
                , coach.IdCoach
                , 3
                , HyperlinkActiveCoachConverter.IsCoachCliquable(coach)
                , forcer_hyperlink_tag_aucun
                , (ClickEventHyperlink)new ClickEventHyperlink(GameController.This.clic_droit_coach)
                , style: HyperlinkStyle.Default);
        lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideCoach);
        lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideCoach);
        liste.Add(lien);
    }

    /// <summary>
    /// Permet d'ajouter une equipe en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_equipe"></param>
    /// <returns></returns>
    public static void AjouterUneEquipe(string texte_a_remplacer, int id_equipe, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = true, bool abrev = false)
    {
        // A team id of zero or below skips the lookup, so a null team is passed on and the
        // placeholder branch below is used.
        LibMETIER.Equipes.Equipe equipe = null;
        if (id_equipe > 0)
        {
            equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
        }

        AjouterUneEquipe(texte_a_remplacer, equipe, ref liste, forcer_hyperlink_tag_aucun, abrev);
    }

    /// <summary>
    /// Permet d'ajouter une equipe en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="equipe"></param>
    /// <returns></returns>
    public static void AjouterUneEquipe(string texte_a_remplacer, LibMETIER.Equipes.Equipe equipe, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = true, bool abrev = false)
    {
        if (equipe != null)
        {
            HyperlinkStyle hyperStyle = HyperlinkStyle.Default;
            // Bold is only applied when the tag is not forced, and only for the game's own club or
            // its national team.
            if (!forcer_hyperlink_tag_aucun)
            {
                if (Partie_Memoire.Equipe_id == equipe.IdEquipe || Partie_Memoire.EquipeNationaleId == equipe.IdEquipe)
                {
                    hyperStyle = HyperlinkStyle.Bold;
                }
            }

            // The abbreviation is upper-cased, while the full form uses the team's short name as
            // stored.
            AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer, (abrev ? equipe.AbrevNom.ToUpperInvariant() : equipe.NomCourtEquipe)
                    , new ClickEventHyperlink(GameController.This.afficher_equipe_detail_Hyperlink)
                    , equipe.IdEquipe
                    , 2
                    , HyperlinkActiveEquipeConverter.IsEquipeCliquable(equipe, false)
                    , forcer_hyperlink_tag_aucun
                    , (ClickEventHyperlink)new ClickEventHyperlink(GameController.This.clic_droit_equipe)
                    , style: hyperStyle);
            lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideEquipeHyperlink);
            lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideEquipe);
            liste.Add(lien);
        }
        else
        {
            // An entry is still added for a missing team, so every placeholder in the text gets a
            // replacement. The replacement is empty and there are no click or hover handlers.
            liste.Add(new AffichageDesHyperlinks(texte_a_remplacer, string.Empty, null, 0
                    , 2
                    , HyperlinkActiveEquipeConverter.IsEquipeCliquable(equipe, false)
                    , forcer_hyperlink_tag_aucun
                    , (ClickEventHyperlink)null));
        }
    }

    /// <summary>
    /// Permet d'ajouter un score du match en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_match"></param>
    /// <returns></returns>
    public static void AjouterUnScoreHome(string texte_a_remplacer, int id_match, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false)
    {
        // The id overloads for scores pass false rather than the caller's
        // forcer_hyperlink_tag_aucun value.
        LibMETIER.Matchs.ResultatMatch resultat = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(id_match);
        AjouterUnScoreHome(texte_a_remplacer, resultat, ref liste, false);
    }

    /// <summary>
    /// Permet d'ajouter un score du match en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_match"></param>
    /// <returns></returns>
    public static void AjouterUnScoreAway(string texte_a_remplacer, int id_match, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false)
    {
        LibMETIER.Matchs.ResultatMatch resultat = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(id_match);
        AjouterUnScoreAway(texte_a_remplacer, resultat, ref liste, false);
    }

    /// <summary>
    /// Permet d'ajouter un score du match en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="id_match"></param>
    /// <returns></returns>
    public static void AjouterUnScore(string texte_a_remplacer, int id_match, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false)
    {
        LibMETIER.Matchs.ResultatMatch resultat = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(id_match);
        AjouterUnScore(texte_a_remplacer, resultat, ref liste, false);
    }

    /// <summary>
    /// Permet d'ajouter un score du match en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="scores_match"></param>
    /// <returns></returns>
    public static void AjouterUnScoreHome(string texte_a_remplacer, LibMETIER.Matchs.ResultatMatch scores_match, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false)
    {
        if (scores_match != null)
        {
            // The "home" slot shows whichever score is displayed first. With home 80 and away 72,
            // HomeFirst gives "80" and AwayFirst gives "72".
            string score = scores_match.ScoreHome.ToString();
            // Any display mode other than AwayFirst keeps the home score.
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case DisplayMatch.HomeFirst:
                    break;
                case DisplayMatch.AwayFirst:
                    score = scores_match.ScoreAway.ToString();
                    break;
            }

            AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer, score
                    , new ClickEventHyperlink(GameController.This.afficher_stats_Hyperlink)
                    , scores_match.IdMatch
                    , 5
                    , HyperlinkActiveScoreConverter.IsResultatCliquable(scores_match)
                    , forcer_hyperlink_tag_aucun
                    , style: HyperlinkStyle.Default);
            // The tag is the match id, which the stats and tooltip handlers receive.
            lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideMatchHyperlink);
            lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideMatch);
            liste.Add(lien);
        }
        else
        {
            // A missing result shows "0 - 0" as a disabled entry, so the placeholder is still
            // replaced.
            liste.Add(new AffichageDesHyperlinks(texte_a_remplacer, "0 - 0", null, 0
                    , 5
                    , false
                    , forcer_hyperlink_tag_aucun));
        }
    }

    /// <summary>
    /// Permet d'ajouter un score du match en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="scores_match"></param>
    /// <returns></returns>
    public static void AjouterUnScoreAway(string texte_a_remplacer, LibMETIER.Matchs.ResultatMatch scores_match, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false)
    {
        if (scores_match != null)
        {
            // This mirrors AjouterUnScoreHome: the "away" slot shows the score displayed second,
            // which is the home score under AwayFirst.
            string score = scores_match.ScoreAway.ToString();
            switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
            {
                case DisplayMatch.HomeFirst:
                    break;
                case DisplayMatch.AwayFirst:
                    score = scores_match.ScoreHome.ToString();
                    break;
            }

            AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer, score
                    , new ClickEventHyperlink(GameController.This.afficher_stats_Hyperlink)
                    , scores_match.IdMatch
                    , 5
                    , HyperlinkActiveScoreConverter.IsResultatCliquable(scores_match)
                    , forcer_hyperlink_tag_aucun);
            lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideMatchHyperlink);
            lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideMatch);
            liste.Add(lien);
        }
        else
        {
            // Unlike the home slot, a missing result gives an empty replacement here.
            liste.Add(new AffichageDesHyperlinks(texte_a_remplacer, string.Empty, null, 0
                    , 5
                    , false
                    , forcer_hyperlink_tag_aucun));
        }
    }

    /// <summary>
    /// Permet d'ajouter un score du match en hyperlink avec le texte defini passe en parametre
    /// </summary>
    /// <param name="texte_a_remplacer"></param>
    /// <param name="scores_match"></param>
    /// <returns></returns>
    public static void AjouterUnScore(string texte_a_remplacer, LibMETIER.Matchs.ResultatMatch scores_match, ref List<AffichageDesHyperlinks> liste, bool forcer_hyperlink_tag_aucun = false)
    {
        if (scores_match != null)
        {
            // The full score string comes from the result itself, so it does not depend on the
            // home or away display option.
            string score = scores_match.ScoreStr.ToString();

            AffichageDesHyperlinks lien = new AffichageDesHyperlinks(texte_a_remplacer, score
                    , new ClickEventHyperlink(GameController.This.afficher_stats_Hyperlink)
                    , scores_match.IdMatch
                    , 5
                    , HyperlinkActiveScoreConverter.IsResultatCliquable(scores_match)
                    , forcer_hyperlink_tag_aucun
                    , style: HyperlinkStyle.Default);
            lien.MouseEnter = new ClickEventHyperlink(GameController.This.AfficherBulleAideMatchHyperlink);
            lien.MouseLeave = new ClickEventHyperlink(GameController.This.CacherBulleAideMatch);
            liste.Add(lien);
        }
        else
        {
            // A missing result shows "0 - 0" as a disabled entry, so the placeholder is still
            // replaced.
            liste.Add(new AffichageDesHyperlinks(texte_a_remplacer, "0 - 0", null, 0
                    , 5
                    , false
                    , forcer_hyperlink_tag_aucun
                    , style: HyperlinkStyle.Default));
        }
    }

    /// <summary>
    /// Permet d'ajouter une liste d'hyperlinks en fonction de la liste passee en parametre
    /// </summary>
    /// <param name="liens"></param>
    /// <param name="liste"></param>
    public static void FaireLaCorrespondanceDepuisLesLiens(List<LinkSentence> liens, ref List<AffichageDesHyperlinks> links)
    {
        try
        {
            // Entries are added in the order of the links, and the type codes match those stored
            // in TypeHyperlink.
            for (int i = 0; i < liens.Count; i++)
            {
                switch (liens[i].TypeLien)
                {
                    // Every sentence link forces forcer_hyperlink_tag_aucun to true, so team links
                    // built from sentences are never bold.
                    case 4:
                        AjouterUneCompetition(liens[i].TexteARemplacer, (LibMETIER.Competitions.Competition)LibSVC.Design.Sentences_SVC.GetAssociatedObject(liens[i]), ref links, forcer_hyperlink_tag_aucun: true, abrev: liens[i].UseAbbreviation);
                        break;
                    case 6:
                        // For a phase, the associated object must be an array holding the
                        // competition first and the phase second.
                        var result = (object[])LibSVC.Design.Sentences_SVC.GetAssociatedObject(liens[i]);
                        LibMETIER.Competitions.Competition comp = (LibMETIER.Competitions.Competition)result[0];
                        LibMETIER.Competitions.Phases.PhaseCompetition phase = (LibMETIER.Competitions.Phases.PhaseCompetition)result[1];
                        AjouterUneCompetitionPhase(liens[i].TexteARemplacer, comp, phase.Id, ref links, forcer_hyperlink_tag_aucun: true, abrev: liens[i].UseAbbreviation);
                        break;
                    case 1:
                        AjouterUnJoueur(liens[i].TexteARemplacer, (LibMETIER.Joueurs.Joueur)LibSVC.Design.Sentences_SVC.GetAssociatedObject(liens[i]), ref links, forcer_hyperlink_tag_aucun: true, abrev: liens[i].UseAbbreviation);
                        break;
                    case 2:
                        AjouterUneEquipe(liens[i].TexteARemplacer, (LibMETIER.Equipes.Equipe)LibSVC.Design.Sentences_SVC.GetAssociatedObject(liens[i]), ref links, forcer_hyperlink_tag_aucun: true, abrev: liens[i].UseAbbreviation);
                        break;
                    case 3:
                        AjouterUnCoach(liens[i].TexteARemplacer, (LibMETIER.Coachs.Coach)LibSVC.Design.Sentences_SVC.GetAssociatedObject(liens[i]), ref links, forcer_hyperlink_tag_aucun: true, abrev: liens[i].UseAbbreviation);
                        break;
                    case 5:
                        // For a score, the associated object must be a boxed int match id, which
                        // goes through the lookup overload.
                        AjouterUnScore(liens[i].TexteARemplacer, (int)LibSVC.Design.Sentences_SVC.GetAssociatedObject(liens[i]), ref links);
                        break;
                    // An unknown type adds nothing, so it has no replacement in the list.
                    default:
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // An exception stops the loop. Entries added before the failure stay in the list, and
            // the rest are lost.
            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Permet d'ajouter un ensemble de phrases a checker en hyperlink 
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    public static string AjouterLesPhrases(string txt, ref List<AffichageDesHyperlinks> liste, List<LibMETIER.IHM.Sentence> listSentences, bool lineBreakBetweenSentences = false)
    {
        try
        {
            // The links of all sentences go into one list, in sentence order, matching the order
            // of the concatenated text.
            for (int i = 0; i < listSentences.Count; i++)
            {
                if (i > 0)
                {
                    // Si ce n'est pas la premiere phrase on met un espace
                    txt += " ";
                }
                txt += listSentences[i].Text;

                FaireLaCorrespondanceDepuisLesLiens(listSentences[i].Links, ref liste);

                // The break goes only between sentences, never after the last one, e.g. three
                // sentences give "A <BR>B <BR>C".
                if (lineBreakBetweenSentences && i < listSentences.Count - 1)
                {
                    // Si ce n'est pas la derniere phrase
                    txt += "<BR>";
                }
            }
        }
        catch (Exception ex)
        {
            // On an exception, the text built so far is returned along with the links added up to
            // that point.
            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return txt;
    }
    #endregion

    /// <summary>
    /// Permet de représenter un hyperlink de base
    /// </summary>
    /// <param name="link"></param>
    /// <param name="alignment"></param>
    /// <returns></returns>
    public static GameObject GetDefaulthyperlink(List<AffichageDesHyperlinks> link, TMPro.TextAlignmentOptions alignment = TMPro.TextAlignmentOptions.Left)
    {
        // The object comes from the pool, so every property it relies on is set again here instead
        // of trusting the prefab state.
        GameObject obj = (GameObject)GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
        ExtendedTextController controller = obj.GetComponent<ExtendedTextController>();
        // The first entry's placeholder is used as the whole source text, so the list must hold at
        // least one entry.
        controller.GetXamlHyperlink(link[0].texteARemplacer, link);
        // Text is always aligned top-left inside its box. The alignment parameter only places the
        // box through its anchors and pivot.
        controller.m_TextMeshPro.alignment = TMPro.TextAlignmentOptions.TopLeft;
        obj.name = "Hyperlink " + link[0].TexteRemplacement;
        ContentSizeFitter contentSizeFitter = obj.GetComponent<ContentSizeFitter>();
        // Preferred-size fitting makes the box shrink to the link text, so the anchors and pivot
        // below decide where it sits.
        contentSizeFitter.enabled = true;
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        RectTransform rect = obj.transform as RectTransform;
        switch (alignment)
        {
            case TMPro.TextAlignmentOptions.Left:
                rect.pivot = new Vector2(0, 0.5f);
                rect.anchorMin = new Vector2(0, 0.5f);
                rect.anchorMax = new Vector2(0, 0.5f);
                break;
            case TMPro.TextAlignmentOptions.Right:
                rect.anchorMin = new Vector2(1, 0.5f);
                rect.anchorMax = new Vector2(1, 0.5f);
                rect.pivot = new Vector2(1, 0.5f);
                break;
            case TMPro.TextAlignmentOptions.Center:
                rect.anchorMin = new Vector2(0.5f, 0.5f);
                rect.anchorMax = new Vector2(0.5f, 0.5f);
                rect.pivot = new Vector2(0.5f, 0.5f);
                break;
            // Any other alignment keeps the anchors and pivot the pooled object already has.
            default:
                break;
        }
        return obj;
    }
}
