/*
 * Builds one row of a team's match list from a calendar match and its result. Remplir runs in the
 * constructor and again in RefreshContent with a freshly fetched result. It works out which side
 * the team played on, whether it won, the opponent and its logo, the competition and phase name,
 * the team's match statistics and the hyperlink tags. Home/away properties map the stored team and
 * the opponent onto the match's sides. The Gauche/Droite properties then map those sides to screen
 * left and right according to the TYPE_AFFICHAGE_MATCHS option. Exceptions are logged through
 * Monitoring, and any fields after the failing step keep their earlier values.
 */
using System;

using LibTRANSVERSE.Helper;

using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;

using LibSVC;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Devises;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibSVC.Geographie;
using LibSVC.Statistiques;

using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Matchs;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Statistiques;
using LibMETIER.Geographie;

using LibLOCA;

using Assets.Prefabs.Teams;

public class ListGamesTeam
{
  /// <summary>
  /// The team tags stay 0 unless SetTagHyperlinks sets them to 10; the competition and score tags
  /// change only through their setters.
  /// </summary>
  private int _tagHyperlinkEquipeCourante;
  private int _tagHyperlinkEquipeAdverse;
  private int _tagHyperlinkCompetition;
  private int _tagHyperlinkScore;

  int _idEquipe;
  /// <summary>
  /// Assigned by Remplir only when the team is the away side.
  /// </summary>
  string nomAway;

  private StatistiquesEquipe _stats;

  private string _victoireOuDefaite;

  private CalendrierMatch _objetMatch;

  private ResultatMatch _resultatMatchObjet;

  private Equipe _equipeAdverse;
  private string _imgsourceAdverse;
  private Equipe _equipeCourante;

  private Competition _competitionObjet;

  private string _imageSourceHome;
  private string _imageSourceAway;

  private string _nomCompetitionphase;
  public PhaseCompetition _phaseObjet;

  /// <summary>
  /// _equipeCourante is looked up once here; RefreshContent does not look it up again.
  /// </summary>
  public ListGamesTeam(int id_equipe, CalendrierMatch objetMatch, ResultatMatch resultat)
  {
    try
    {
      _idEquipe = id_equipe;
      _equipeCourante = Equipes_SVC.RechercherEquipeParId(_idEquipe);

      _objetMatch = objetMatch;

      Remplir(resultat);
    }
    catch (System.Exception er)
    {
      Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Reloads the complete result by match id and runs Remplir again, so _objetMatch must already be
  /// set. Tags set to 10 earlier keep that value, because SetTagHyperlinks never resets them.
  /// </summary>
  internal void RefreshContent()
  {
    ResultatMatch resultat = Calendrier_SVC.RechercherResultatCompletMatch(_objetMatch.IdMatch);
    Remplir(resultat);
  }

  private void Remplir(ResultatMatch resultat)
  {
    try
    {
      // A null result is replaced by an all-zero ResultatMatch for display. The checks below still
      // test the original argument, so a match without a result counts as neither a win nor a
      // loss.
      if (resultat == null)
        _resultatMatchObjet = new ResultatMatch(0, 0, 0, 0, 0, 0, null);
      else
        _resultatMatchObjet = resultat;

      // Starts with the home team as the opponent. If _idEquipe matches neither side, the home
      // team remains the opponent and victoire stays false.
      int id_adversaire = _objetMatch.EquipeHome;

      bool victoire = false;

      if (_idEquipe == _objetMatch.EquipeHome)
      {
        id_adversaire = _objetMatch.EquipeAway;
        // The comparison is strict, so a draw is not a win; with a non-null result, a draw gets
        // the defeat text below.
        if (resultat != null && resultat.ScoreHome > resultat.ScoreAway)
          victoire = true;
      }
      else if (_idEquipe == _objetMatch.EquipeAway)
      {
        id_adversaire = _objetMatch.EquipeHome;
        if (resultat != null && resultat.ScoreAway > resultat.ScoreHome)
          victoire = true;

        nomAway = Localisation.GetStringFromResources("TEXT_AT_TEAM"); ;
      }

      _equipeAdverse = Equipes_SVC.RechercherEquipeParId(id_adversaire);
      _imgsourceAdverse = Equipes_SVC.GetLinkLogo(_equipeAdverse);

      // The lookup reads the opponent's Sexe, so a null opponent makes this line throw. The
      // exception is logged and the remaining fields keep their earlier values.
      _competitionObjet = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_objetMatch.IdCompetition, _objetMatch.Type_competition, _objetMatch.Pays_id, _equipeAdverse.Sexe);

      _phaseObjet = _competitionObjet.Regles.RechercherPhaseDepuisId(_objetMatch.IdPhase, true);

      // Win text when victoire is true, defeat text for any other known result including draws,
      // and an empty string when no result was passed.
      if (victoire == true)
        _victoireOuDefaite = Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRE");
      else if (resultat != null)
        _victoireOuDefaite = Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITE");
      else
        _victoireOuDefaite = string.Empty;

      // EquipeHomeObjet and EquipeAwayObjet read _equipeAdverse, so they can only be used after it
      // is assigned above.
      _imageSourceHome = Equipes_SVC.GetLinkLogo(EquipeHomeObjet);
      // The away logo is refreshed only when an opponent was found; otherwise it keeps its earlier
      // value.
      if (_equipeAdverse != null)
        _imageSourceAway = Equipes_SVC.GetLinkLogo(EquipeAwayObjet);

      _stats = Statistiques_SVC.RechercherLesStatsdeLEquipePourUnMatch(_objetMatch.IdMatch, _idEquipe);

      PhaseCompetition _phaseCompetitionObjet = _competitionObjet.Regles.RechercherPhaseDepuisId(_objetMatch.IdPhase, true);
      // For example, competition "Cup" with phase "Final" gives "Cup - Final"; with no phase
      // found, only the competition name is used.
      _nomCompetitionphase = _competitionObjet.NomCompetition + (_phaseCompetitionObjet != null ? " - " + _phaseCompetitionObjet.NomPhase : string.Empty);

      SetTagHyperlinks(_idEquipe, _equipeAdverse.IdEquipe, _competitionObjet.Id);
    }
    catch (System.Exception er)
    {
      Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Gives a side tag 10 when it is the player's club or national team, unless the global
  /// FORCER_TAG_HYPERLINK_AUCUN flag is set. Ids of 0 or less are ignored.
  /// </summary>
  private void SetTagHyperlinks(int id_equipe_courante, int id_equipe_adverse, int id_competition)
  {
    if (!LibMEMOIRE.IHM.IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && id_equipe_courante > 0)
    {
      if (id_equipe_courante == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id || id_equipe_courante == LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId)
        _tagHyperlinkEquipeCourante = 10;
    }

    if (!LibMEMOIRE.IHM.IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && id_equipe_adverse > 0)
    {
      if (id_equipe_adverse == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id || id_equipe_adverse == LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId)
        _tagHyperlinkEquipeAdverse = 10;
    }
  }

  public string TagHyperlinkEquipeCourante
  {
    get
    {
      return _tagHyperlinkEquipeCourante.ToString();
    }
    set
    {
      _tagHyperlinkEquipeCourante = System.Convert.ToInt32(value);
    }
  }

  public string TagHyperlinkEquipeAdverse
  {
    get
    {
      return _tagHyperlinkEquipeAdverse.ToString();
    }
    set
    {
      _tagHyperlinkEquipeAdverse = System.Convert.ToInt32(value);
    }
  }

  /// <summary>
  /// Returns the tag of whichever stored team is the home side; when _objetMatch is null, the
  /// opponent's tag is used.
  /// </summary>
  public string TagHyperlinkEquipeHome
  {
    get
    {
      if (_objetMatch != null && _objetMatch.EquipeHome == _idEquipe)
        return _tagHyperlinkEquipeCourante.ToString();
      else
        return TagHyperlinkEquipeAdverse.ToString();
    }
  }

  /// <summary>
  /// Same rule for the away side: the current team's tag only when its id matches EquipeAway.
  /// </summary>
  public string TagHyperlinkEquipeAway
  {
    get
    {
      if (_objetMatch != null && _objetMatch.EquipeAway == _idEquipe)
        return _tagHyperlinkEquipeCourante.ToString();
      else
        return TagHyperlinkEquipeAdverse.ToString();
    }
  }

  /// <summary>
  /// The Normal layout puts home on the left and InverseEquipes puts away on the left. Any other
  /// option value falls back to the Normal layout.
  /// </summary>
  public string TagHyperlinkEquipeGauche
  {
    get
    {
      if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.Normal)
        return TagHyperlinkEquipeHome;
      else if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.InverseEquipes)
        return TagHyperlinkEquipeAway;
      else
        return TagHyperlinkEquipeHome;
    }
  }

  /// <summary>
  /// Mirrors TagHyperlinkEquipeGauche, so the two properties always return opposite sides.
  /// </summary>
  public string TagHyperlinkEquipeDroite
  {
    get
    {
      if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.Normal)
        return TagHyperlinkEquipeAway;
      else if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.InverseEquipes)
        return TagHyperlinkEquipeHome;
      else
        return TagHyperlinkEquipeAway;
    }
  }

  public string TagHyperlinkCompetition
  {
    get
    {
      return _tagHyperlinkCompetition.ToString();
    }
    set
    {
      _tagHyperlinkCompetition = System.Convert.ToInt32(value);
    }
  }

  public string TagHyperlinkScore
  {
    get
    {
      return _tagHyperlinkScore.ToString();
    }
    set
    {
      _tagHyperlinkScore = System.Convert.ToInt32(value);
    }
  }

  public string VictoireOuDefaite
  {
    get { return _victoireOuDefaite; }
    set { _victoireOuDefaite = value; }
  }

  public CalendrierMatch ObjetMatch
  {
    get { return _objetMatch; }
    set { _objetMatch = value; }
  }

  public StatistiquesEquipe Stats
  {
    get { return _stats; }
    set { _stats = value; }
  }

  public Competition CompetitionObjet
  {
    get { return _competitionObjet; }
    set { _competitionObjet = value; }
  }

  public PhaseCompetition PhaseObjet
  {
    get { return _phaseObjet; }
    set { _phaseObjet = value; }
  }
  
  public ResultatMatch ResultatMatchObjet
  {
    get { return _resultatMatchObjet; }
    set { _resultatMatchObjet = value; }
  }
  
  public string NomAway
  {
    get { return nomAway; }
    set { nomAway = value; }
  }

  public int IdEquipe
  {
    get { return _idEquipe; }
    set { _idEquipe = value; }
  }
  
  public string imgsourceHome
  {
    get { return _imageSourceHome; }
  }

  /// <summary>
  /// Same left/right mapping as TagHyperlinkEquipeGauche, applied to the stored logo paths.
  /// </summary>
  public string imgsourceGauche
  {
    get 
    {
      if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.Normal)
        return _imageSourceHome;
      else if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.InverseEquipes)
        return _imageSourceAway;
      else
        return _imageSourceHome;
    }
  }

  /// <summary>
  /// Mirror of imgsourceGauche, with the away logo as the default.
  /// </summary>
  public string imgsourceDroite
  {
    get
    {
      if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.Normal)
        return _imageSourceAway;
      else if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.InverseEquipes)
        return _imageSourceHome;
      else
        return _imageSourceAway;
    }
  }

  public string NomCompetitionPhase
  {
    get { return _nomCompetitionphase; }
  }

  public string imgsourceAdverse
  {
    get { return _imgsourceAdverse; }
  }

  public string imgsourceAway
  {
    get { return _imageSourceAway; }
  }

  public Equipe EquipeAdverse
  {
    get { return _equipeAdverse; }
    set { _equipeAdverse = value; }
  }

  public Equipe EquipeCourante
  {
    get { return _equipeCourante; }
    set { _equipeCourante = value; }
  }

  /// <summary>
  /// Returns the stored team when its id matches the match's home id, and the opponent otherwise. A
  /// team that matches neither side therefore makes both EquipeHomeObjet and EquipeAwayObjet return
  /// the opponent.
  /// </summary>
  public Equipe EquipeHomeObjet
  {
    get
    {
      if (_objetMatch != null && _objetMatch.EquipeHome == _idEquipe)
        return _equipeCourante;
      else
        return _equipeAdverse;
    }
  }

  public Equipe EquipeAwayObjet
  {
    get
    {
      if (_objetMatch != null && _objetMatch.EquipeAway == _idEquipe)
        return _equipeCourante;
      else
        return _equipeAdverse;
    }
  }

  /// <summary>
  /// Screen placement of the team objects, following the same option mapping as the tag and logo
  /// properties.
  /// </summary>
  public Equipe EquipeGaucheObjet
  {
    get
    {
      if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.Normal)
        return EquipeHomeObjet;
      else if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.InverseEquipes)
        return EquipeAwayObjet;
      else
        return EquipeHomeObjet;
    }
  }

  /// <summary>
  /// Mirror of EquipeGaucheObjet, so the two properties always return opposite sides.
  /// </summary>
  public Equipe EquipeDroiteObjet
  {
    get
    {
      if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.Normal)
        return EquipeAwayObjet;
      else if (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS == (int)Options_Memoire.TypeAffichageMatch.InverseEquipes)
        return EquipeHomeObjet;
      else
        return EquipeAwayObjet;
    }
  }
}
