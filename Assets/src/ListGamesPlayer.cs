/*
 * Builds one row model for a player's game list from a per-match statistics record. It loads the
 * match and its full result, works out which side was the opponent, and fetches that opponent team
 * and its logo link. It also looks up the competition and picks a localized win or loss label. All
 * lookups run in the constructor, and the properties only expose the stored results afterwards. A
 * failure during construction is reported to Monitoring and swallowed, so fields not yet assigned
 * keep their defaults.
 */
using System;
using LibMEMOIRE.IHM;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

public class ListGamesPlayer {

	private Joueur _joueur = null;
	private Equipe _equipe = null;
	private StatistiquesJoueur _stats = null;
	private DateTime _dateMatch = DateTime.MinValue;

	private string nomAway;

	private Competition _competitionObjet = null;


	private CalendrierMatch _objetMatch = null;
	private string _victoireOuDefaite;
	private string _imgsourceAdverse;
	private ResultatMatch _resultatMatchObjet = null;



	#region Constructors
	/// <summary>
	/// Finds the opponent by comparing the statistics' team id with the match's home and away ids.
	/// Example: if EquipeHome is 5 and IdEquipe is 9, the player's side was away and the opponent
	/// is team 5. NomAway then gets the at-team text, and the game counts as a win when ScoreHome
	/// &lt; ScoreAway.
	/// </summary>
	public ListGamesPlayer( Joueur _j, StatistiquesJoueur _statistiques, DateTime _date )
	{
        try
		{
			_objetMatch = Calendrier_SVC.RechercherMatchParId(_statistiques.IdMatch);
			_resultatMatchObjet = Calendrier_SVC.RechercherResultatCompletMatch(_objetMatch.IdMatch);
			bool victoire = false;
			if (_objetMatch.EquipeHome != _statistiques.IdEquipe)
			{
				_equipe = Equipes_SVC.RechercherEquipeParId(_objetMatch.EquipeHome);
				nomAway = LibLOCA.Localisation.GetStringFromResources("TEXT_AT_TEAM");
				if (_resultatMatchObjet.ScoreHome<_resultatMatchObjet.ScoreAway)
				{
					victoire = true;
				}
			}
			else
			{
                // Reached when the player's team was home. The opponent is then the away team, and
                // a win needs ScoreAway below ScoreHome. NomAway stays null on this path.
                if (_objetMatch.EquipeAway != _statistiques.IdEquipe)
                {
                    _equipe = Equipes_SVC.RechercherEquipeParId(_objetMatch.EquipeAway);
                    if (_resultatMatchObjet.ScoreAway < _resultatMatchObjet.ScoreHome )
                    {
                        victoire = true;
                    }
                }
			}
			_imgsourceAdverse = Equipes_SVC.GetLinkLogo(_equipe);
			// These are assigned only after the match and result lookups. If those lookups throw,
			// the player, stats and date keep their null and MinValue defaults.
			_joueur = _j; _stats = _statistiques; _dateMatch = _date;
			_competitionObjet = Competitions_SVC.RechercherCompetitionDepuisLesParametres(_statistiques.IdCompetition,
														_statistiques.TypeCompetition, _statistiques.PaysId, _j.EtatCivil.Sexe);
			if (victoire)
			{
				_victoireOuDefaite=LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRE");
			}
			else
			{
				_victoireOuDefaite=LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITE");	
			}

			SetTagHyperlinks(_equipe.IdEquipe);
		}
        catch (Exception e)
        {
			Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Sets the team tag to 10 only when tags are not forced off, the id is positive and it matches
    /// either the current game team or its national team. Otherwise the tag keeps its prior value,
    /// which is 0 by default.
    /// </summary>
    void SetTagHyperlinks(int id_equipe)
	{
		if (LibMEMOIRE.IHM.IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN==false && id_equipe>0)
		{
				if ( id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id ||
					id_equipe == LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId)
				{
					_tagHyperlinkEquipe = 10;
				}
		}
	}
	#endregion

	#region Properties
	private int _tagHyperlinkScore = 0;
	/// <summary>
	/// The tag properties expose int fields as strings. Setting a non-numeric string makes
	/// Convert.ToInt32 throw, while null gives 0.
	/// </summary>
	public string TagHyperlinkEquipe { get { return _tagHyperlinkEquipe.ToString(); } set { _tagHyperlinkEquipe = Convert.ToInt32(value); } }
	private int _tagHyperlinkEquipe = 0;

	public string TagHyperlinkCompetition { get { return _tagHyperlinkCompetition.ToString(); } set { _tagHyperlinkCompetition = Convert.ToInt32(value); } }
	private int _tagHyperlinkCompetition = 0;

	public string TagHyperlinkScore { get { return _tagHyperlinkScore.ToString(); } set { _tagHyperlinkScore = Convert.ToInt32(value); } }


	public Joueur JoueurObjet {  get => _joueur; set => _joueur = value; }
	
	public ResultatMatch ResultatMatchObjet { get => _resultatMatchObjet; set => _resultatMatchObjet = value; }

	public Equipe EquipeObjet { get => _equipe; set => _equipe = value; }

	public StatistiquesJoueur Stats { get => _stats; set => _stats = value; }
	
	public DateTime DateMatch { get => _dateMatch; set => _dateMatch = value; }
	
	public string NomAway { get => nomAway; set => nomAway = value; }
	
	public Competition CompetitionObjet { get => _competitionObjet; set => _competitionObjet = value; }
	
	public string VictoireOuDefaite { get => _victoireOuDefaite; set => _victoireOuDefaite = value; }

	public string imgsourceAdverse => _imgsourceAdverse;

    public CalendrierMatch ObjetMatch { get => _objetMatch; set => _objetMatch = value; }
    #endregion



}
