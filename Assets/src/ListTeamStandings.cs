/*
 * Builds rows for competition tables. Each ListTeamStandings is filled once by its constructor
 * from a team's Classement and a set of precomputed counts. From these it derives points, games
 * behind, a rank-movement arrow, five recent-result markers, a link tag and extra text, and
 * exposes them as properties; the percentage and text properties recompute from the stored counts
 * on every read. ListTeamStandingsNCAA runs the same constructor, then adds an RPI value and
 * replaces the conference position. ListTrophiesCompetition is a separate row that pairs two teams
 * with a season label and looks up both Equipe objects by id when it is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Scripts.UIElements;
using LibBDD;
using LibCONSTANTES.Competitions;
using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Matchs;
using LibSVC;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One standings row per team. Values computed in the constructor become plain fields, so changing
/// Victoires or Defaites through their setters does not update MatchJoues, Points or GamesBehind.
/// </summary>
public class ListTeamStandings
{
	/// <summary>
	/// The whole body runs in one try block. If a step throws, the error is logged and every later
	/// step is skipped, so later fields keep their defaults; for example, LastGames stays null when
	/// the failure comes before GererLes5DerniersMatchs.
	/// </summary>
	public ListTeamStandings(Competition competition, Equipe me, int id_pays, byte type_competition, Classement classement, Color _color, int position, int nombre_victoires_leader, int nombre_defaites_leader, int victoires_conference, int defaites_conferences, int nb_victoires_domicile, int nb_defaites_domicile, int nb_victoires_exterieur, int nb_defaites_exterieur, int nb_victoires_10_derniers_matchs, int nb_defaites_10_derniers_matchs, double pts_marques, double pts_encaisses, int victoires_division, int defaites_division, CompetitionEquipeNonRelegable equipe_non_relegable, List<TupleGameAndResult> derniersMatchs, bool displayDivisionsInsteadOfConferences = false)
	{
		try
		{
			this._id = me.IdEquipe;
			string logo = Equipes_SVC.GetLinkLogo(me);
			this._imgsource = logo;
			// The logo path is kept only when the file exists on disk; otherwise imgsource is the
			// empty string.
			if (!File.Exists(logo))
			{
				this._imgsource = string.Empty;
			}
			// Games played counts only wins and losses.
			this._joue = classement.Victoires + classement.Defaites;
			this._victoires = classement.Victoires;
			this._defaites = classement.Defaites;
			double[] array = new double[]
			{
				pts_marques,
				pts_encaisses
			};
			this._attaque = array[0];
			this._defense = array[1];
			if (competition != null)
			{
				// Points follow the competition's rules. For example, 10 wins and 5 losses at 2
				// points a win and 1 a loss give 10*2 + 5*1 = 25.
				this._points = this._victoires * competition.Regles.NombrePointsVictoire + this._defaites * competition.Regles.NombrePointsDefaite;
			}
			else
			{
				// Without a competition, a fixed scale of 2 points per win and 1 per loss is used.
				this._points = this._victoires * 2 + this._defaites;
			}
			this._backColor = _color;
			this._position = position;
			this._equipe = me;
			// The integer sum is cast to double before dividing by 2.0, so half games survive. For
			// example, leader 30-10 and this team 26-15 give (30-26 + 15-10) / 2 = 4.5. The leader
			// gets 0, and a team with a better record than the one passed as leader gets a
			// negative value.
			this._gamesBehind = Math.Round((double)(nombre_victoires_leader - this._victoires + this._defaites - nombre_defaites_leader) / 2.0, 1);
			this._victoiresDomicile = nb_victoires_domicile;
			this._defaitesDomicile = nb_defaites_domicile;
			this._victoiresExterieur = nb_victoires_exterieur;
			this._defaitesExterieur = nb_defaites_exterieur;
			this._victoiresConference = victoires_conference;
			this._defaitesConference = defaites_conferences;
			this._victoiresDivision = victoires_division;
			this._defaitesDivision = defaites_division;
			// This starts as the generic classement position; ListTeamStandingsNCAA overwrites it
			// with the conference position.
			this._positionConference = classement.Position;
			this._serie = Equipes_SVC.RechercherSerieEnCours(me, classement.IdCompetition);
			this._victoiresLast10 = nb_victoires_10_derniers_matchs;
			this._defaitesLast10 = nb_defaites_10_derniers_matchs;
			// Each helper writes only its own fields. GererLaProgressionDeLEquipe has no try of
			// its own, so an exception there skips the three calls after it.
			this.GererLaProgressionDeLEquipe(classement, displayDivisionsInsteadOfConferences);
			this.GererLes5DerniersMatchs(me.IdEquipe, derniersMatchs);
			this.SetTagHyperlinkEquipe(me.IdEquipe);
			this.SetInformationsSupplementaires(equipe_non_relegable);
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
		}
	}

	/// <summary>
	/// Always allocates five slots, invisible and clear, so LastGames has length 5 even for a null
	/// or empty list. Only the first five entries of derniersMatchs are used, in list order.
	/// </summary>
	private void GererLes5DerniersMatchs(int id_equipe, List<TupleGameAndResult> derniersMatchs)
	{
		try
		{
			this._lastGames = new LastGameTable[5];
			for (int i = 0; i < this._lastGames.Length; i++)
			{
				this._lastGames[i] = new LastGameTable(false, 0, Color.clear);
			}
			if (derniersMatchs != null)
			{
				if (derniersMatchs.Count > 0)
				{
					for (int j = 0; j < derniersMatchs.Count; j++)
					{
						if (j >= 5)
						{
							break;
						}
						Color colorGame = Color.white;
						// A win means this team played at home and outscored the away side, or
						// played away and outscored the home side. The same test with the
						// comparison reversed marks a loss. A draw, or a match whose home and away
						// ids both differ from id_equipe, falls through to white.
						bool flag = (derniersMatchs[j].Item1.EquipeHome == id_equipe && derniersMatchs[j].Item2.ScoreHome > derniersMatchs[j].Item2.ScoreAway) || (derniersMatchs[j].Item1.EquipeAway == id_equipe && derniersMatchs[j].Item2.ScoreAway > derniersMatchs[j].Item2.ScoreHome);
						if (flag)
						{
							colorGame = GameController.This.StylesResources.ColorGreen;
						}
						else
						{
							bool flag2 = (derniersMatchs[j].Item1.EquipeHome == id_equipe && derniersMatchs[j].Item2.ScoreHome < derniersMatchs[j].Item2.ScoreAway) || (derniersMatchs[j].Item1.EquipeAway == id_equipe && derniersMatchs[j].Item2.ScoreAway < derniersMatchs[j].Item2.ScoreHome);
							if (flag2)
							{
								colorGame = GameController.This.StylesResources.ColorRed;
							}
							else
							{
								colorGame = GameController.This.StylesResources.ColorWhite;
							}
						}
						// A filled slot becomes visible and keeps the match id together with its
						// result color.
						this._lastGames[j].IsVisible = true;
						this._lastGames[j].IdMatch = derniersMatchs[j].Item1.IdMatch;
						this._lastGames[j].ColorGame = colorGame;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererLes5DerniersMatchs"));
		}
	}

	/// <summary>
	/// Compares the two newest history snapshots, ordered by Journee from newest to oldest, to
	/// choose the arrow. If the newest snapshot's position differs from the live position, that
	/// snapshot becomes the previous state and a new one is built from the live classement values.
	/// ProgressionValue is previous minus current, so going from 5th to 3rd gives 2 and Up. Equal
	/// positions leave Same and 0.
	/// </summary>
	private void GererLaProgressionDeLEquipe(Classement classement, bool displayDivisionsInsteadOfConferences)
	{
		this._progression = RowData.CellProgressionType.Same;
		ClassementClassique cc = classement as ClassementClassique;
		ClassementPoule cp = classement as ClassementPoule;
		ClassementConference cc_Conf = classement as ClassementConference;
		// The casts are tested in this order and the first match wins. Any other Classement type,
		// or a history with fewer than two snapshots, leaves Same and 0.
		if (cc != null)
		{
			bool flag = cc.EtatsHistorique.Count > 1;
			if (flag)
			{
				List<EtatClassementClassique> list = cc.EtatsHistorique.OrderByDescending((EtatClassementClassique u) => u.Journee).ToList<EtatClassementClassique>();
				EtatClassementClassique etatClassementClassique = list[0];
				EtatClassementClassique etatClassementClassique2 = list[1];
				// Either snapshot being null also leaves the arrow at Same.
				bool flag2 = etatClassementClassique != null && etatClassementClassique2 != null;
				if (flag2)
				{
					bool flag3 = (int)etatClassementClassique.Position != classement.Position;
					if (flag3)
					{
						etatClassementClassique2 = etatClassementClassique;
						etatClassementClassique = new EtatClassementClassique((short)(classement.Victoires + classement.Defaites), (short)classement.Position, (short)classement.Points);
					}
					this._progressionValue = (int)etatClassementClassique2.Position - (int)etatClassementClassique.Position;
					bool flag4 = etatClassementClassique2.Position > etatClassementClassique.Position;
					if (flag4)
					{
						this._progression = RowData.CellProgressionType.Up;
					}
					else
					{
						bool flag5 = etatClassementClassique2.Position < etatClassementClassique.Position;
						if (flag5)
						{
							this._progression = RowData.CellProgressionType.Down;
						}
					}
				}
			}
		}
		else if (cp != null)
		{
			bool flag6 = cp.EtatsHistorique.Count > 1;
			if (flag6)
			{
				List<EtatClassementPoule> list2 = cp.EtatsHistorique.OrderByDescending((EtatClassementPoule u) => u.Journee).ToList<EtatClassementPoule>();
				EtatClassementPoule etatClassementPoule = list2[0];
				EtatClassementPoule etatClassementPoule2 = list2[1];
				bool flag7 = etatClassementPoule != null && etatClassementPoule2 != null;
				if (flag7)
				{
					bool flag8 = (int)etatClassementPoule.Position != classement.Position;
					if (flag8)
					{
						etatClassementPoule2 = etatClassementPoule;
						etatClassementPoule = new EtatClassementPoule((short)(classement.Victoires + classement.Defaites), (short)classement.Position, (short)classement.Points);
					}
					this._progressionValue = (int)etatClassementPoule2.Position - (int)etatClassementPoule.Position;
					bool flag9 = etatClassementPoule2.Position > etatClassementPoule.Position;
					if (flag9)
					{
						this._progression = RowData.CellProgressionType.Up;
					}
					else
					{
						bool flag10 = etatClassementPoule2.Position < etatClassementPoule.Position;
						if (flag10)
						{
							this._progression = RowData.CellProgressionType.Down;
						}
					}
				}
			}
		}
		else if (cc_Conf != null)
		{
			bool flag11 = cc_Conf.EtatsHistorique.Count > 1;
			if (flag11)
			{
				List<EtatClassementConference> list3 = cc_Conf.EtatsHistorique.OrderByDescending((EtatClassementConference u) => u.Journee).ToList<EtatClassementConference>();
				EtatClassementConference etatClassementConference = list3[0];
				EtatClassementConference etatClassementConference2 = list3[1];
				bool flag12 = etatClassementConference != null && etatClassementConference2 != null;
				if (flag12)
				{
					// Conference tables keep two ranks. The flag picks whether both the live-state
					// check and the arrow use the division rank or the conference rank.
					if (displayDivisionsInsteadOfConferences)
					{
						bool flag13 = (int)etatClassementConference.PositionDivision != cc_Conf.PositionDivision;
						if (flag13)
						{
							etatClassementConference2 = etatClassementConference;
							etatClassementConference = new EtatClassementConference((short)(classement.Victoires + classement.Defaites), (short)cc_Conf.PositionConference, (short)cc_Conf.PositionDivision, (short)classement.Points);
						}
						this._progressionValue = (int)etatClassementConference2.PositionDivision - (int)etatClassementConference.PositionDivision;
						bool flag14 = etatClassementConference2.PositionDivision > etatClassementConference.PositionDivision;
						if (flag14)
						{
							this._progression = RowData.CellProgressionType.Up;
						}
						else
						{
							bool flag15 = etatClassementConference2.PositionDivision < etatClassementConference.PositionDivision;
							if (flag15)
							{
								this._progression = RowData.CellProgressionType.Down;
							}
						}
					}
					else
					{
						bool flag16 = (int)etatClassementConference.PositionConference != cc_Conf.PositionConference;
						if (flag16)
						{
							etatClassementConference2 = etatClassementConference;
							etatClassementConference = new EtatClassementConference((short)(classement.Victoires + classement.Defaites), (short)cc_Conf.PositionConference, (short)cc_Conf.PositionDivision, (short)classement.Points);
						}
						this._progressionValue = (int)etatClassementConference2.PositionConference - (int)etatClassementConference.PositionConference;
						bool flag17 = etatClassementConference2.PositionConference > etatClassementConference.PositionConference;
						if (flag17)
						{
							this._progression = RowData.CellProgressionType.Up;
						}
						else
						{
							bool flag18 = etatClassementConference2.PositionConference < etatClassementConference.PositionConference;
							if (flag18)
							{
								this._progression = RowData.CellProgressionType.Down;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A non-relegable entry contributes its description followed by a &lt;BR&gt; break; without
	/// one, the text is empty rather than null.
	/// </summary>
	private void SetInformationsSupplementaires(CompetitionEquipeNonRelegable equipe_non_relegable)
	{
		this._informationsSupplementaires = string.Empty;
		bool flag = equipe_non_relegable != null;
		if (flag)
		{
			this._informationsSupplementaires = equipe_non_relegable.Description + "<BR>";
		}
	}

	/// <summary>
	/// Sets the tag to 10 when the id equals Partie_Memoire.Equipe_id or
	/// Partie_Memoire.EquipeNationaleId, unless IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN is set. Ids
	/// of 0 or below are never tagged, and every other case leaves the tag at 0.
	/// </summary>
	private void SetTagHyperlinkEquipe(int id_equipe)
	{
		bool flag = !IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && id_equipe > 0;
		if (flag)
		{
			bool flag2 = id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId;
			if (flag2)
			{
				this._tagHyperlink = 10;
			}
		}
	}

	public string imgsource
	{
		get
		{
			return this._imgsource;
		}
		set
		{
			this._imgsource = value;
		}
	}

	public int Position
	{
		get
		{
			return this._position;
		}
		set
		{
			this._position = value;
		}
	}

	public RowData.CellProgressionType Progression
	{
		get
		{
			return this._progression;
		}
	}

	public int ProgressionValue
	{
		get
		{
			return this._progressionValue;
		}
	}

	public int Id
	{
		get
		{
			return this._id;
		}
		set
		{
			this._id = value;
		}
	}

	public int Points
	{
		get
		{
			return this._points;
		}
		set
		{
			this._points = value;
		}
	}

	/// <summary>
	/// Gives the win rate as a percent with one decimal, so 2 wins in 3 games give "66.7 %". The
	/// number is formatted with the current culture.
	/// </summary>
	public string PourcentageStr
	{
		get
		{
			return Math.Round(this.Pourcentage * 100.0, 1) + " %";
		}
	}

	/// <summary>
	/// Wins divided by games played, or 0 when no game has been played, which avoids dividing by
	/// zero.
	/// </summary>
	public double Pourcentage
	{
		get
		{
			double result;
			if (this._joue > 0)
			{
				result = (double)this._victoires / (double)this._joue;
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	public LastGameTable[] LastGames
	{
		get
		{
			return this._lastGames;
		}
	}

	/// <summary>
	/// Rounds the same rate to three decimals, so 2 of 3 gives 0.667.
	/// </summary>
	public double PourcentageArrondi
	{
		get
		{
			return Math.Round(this.Pourcentage, 3);
		}
	}

	public int Victoires
	{
		get
		{
			return this._victoires;
		}
		set
		{
			this._victoires = value;
		}
	}

	public int Defaites
	{
		get
		{
			return this._defaites;
		}
		set
		{
			this._defaites = value;
		}
	}

	public int MatchJoues
	{
		get
		{
			return this._joue;
		}
		set
		{
			this._joue = value;
		}
	}

	public double Attaque
	{
		get
		{
			return this._attaque;
		}
		set
		{
			this._attaque = value;
		}
	}

	public double Defense
	{
		get
		{
			return this._defense;
		}
		set
		{
			this._defense = value;
		}
	}

	public double GamesBehind
	{
		get
		{
			return this._gamesBehind;
		}
		set
		{
			this._gamesBehind = value;
		}
	}

	public Color CouleurFond
	{
		get
		{
			return this._backColor;
		}
		set
		{
			this._backColor = value;
		}
	}

	/// <summary>
	/// True when the background differs from Color.clear. The colors are compared by their text
	/// forms, so two colors that print identically count as equal.
	/// </summary>
	public bool IsCustomFond
	{
		get
		{
			return this._backColor.ToString() != Color.clear.ToString();
		}
	}

	/// <summary>
	/// This and the other split percentages use the same rule: wins divided by wins plus losses for
	/// that split, or 0 when the split has no games.
	/// </summary>
	public double PourcentageHome
	{
		get
		{
			double result;
			if (this._victoiresDomicile + this._defaitesDomicile > 0)
			{
				result = (double)this._victoiresDomicile / (double)(this._victoiresDomicile + this._defaitesDomicile);
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	public double PourcentageAway
	{
		get
		{
			double result;
			if (this._victoiresExterieur + this._defaitesExterieur > 0)
			{
				result = (double)this._victoiresExterieur / (double)(this._victoiresExterieur + this._defaitesExterieur);
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	public double PourcentageConference
	{
		get
		{
			double result;
			if (this._victoiresConference + this._defaitesConference > 0)
			{
				result = (double)this._victoiresConference / (double)(this._victoiresConference + this._defaitesConference);
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	public double PourcentageDivision
	{
		get
		{
			double result;
			if (this._victoiresDivision + this._defaitesDivision > 0)
			{
				result = (double)this._victoiresDivision / (double)(this._victoiresDivision + this._defaitesDivision);
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	/// <summary>
	/// Record strings pad both sides with a space, so 7 wins and 3 losses give " 7 - 3 ".
	/// </summary>
	public string ResultatHome
	{
		get
		{
			return string.Concat(new object[]
			{
				" ",
				this._victoiresDomicile,
				" - ",
				this._defaitesDomicile,
				" "
			});
		}
	}

	public string ResultatAway
	{
		get
		{
			return string.Concat(new object[]
			{
				" ",
				this._victoiresExterieur,
				" - ",
				this._defaitesExterieur,
				" "
			});
		}
	}

	public string ResultatConference
	{
		get
		{
			return string.Concat(new object[]
			{
				" ",
				this._victoiresConference,
				" - ",
				this._defaitesConference,
				" "
			});
		}
	}

	public string ResultatDivision
	{
		get
		{
			return string.Concat(new object[]
			{
				" ",
				this._victoiresDivision,
				" - ",
				this._defaitesDivision,
				" "
			});
		}
	}

	public Equipe EquipeObjet
	{
		get
		{
			return this._equipe;
		}
	}

	public int Serie
	{
		get
		{
			return this._serie;
		}
	}

	/// <summary>
	/// A positive Serie uses the win-streak text and a negative one the loss-streak text. The
	/// absolute value replaces #nb, so -4 shows 4 in the loss text, and 0 shows "-".
	/// </summary>
	public string SerieString
	{
		get
		{
			string result;
			if (this._serie > 0)
			{
				result = Localisation.GetStringFromResources("SERIE_VICTOIRE_ABREV").Replace("#nb", this._serie.ToString());
			}
			else if (this._serie < 0)
			{
				result = Localisation.GetStringFromResources("SERIE_DEFAITE_ABREV").Replace("#nb", Math.Abs(this._serie).ToString());
			}
			else
			{
				result = "-";
			}
			return result;
		}
	}

	public string ResultatLast10
	{
		get
		{
			return string.Concat(new object[]
			{
				" ",
				this._victoiresLast10,
				" - ",
				this._defaitesLast10,
				" "
			});
		}
	}

	public double PourcentageLast10
	{
		get
		{
			double result;
			if (this._victoiresLast10 + this._defaitesLast10 > 0)
			{
				result = (double)this._victoiresLast10 / (double)(this._victoiresLast10 + this._defaitesLast10);
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	public int VictoiresConference
	{
		get
		{
			return this._victoiresConference;
		}
	}

	public int DefaitesConference
	{
		get
		{
			return this._defaitesConference;
		}
	}

	/// <summary>
	/// Base rows report an RPI of 0; ListTeamStandingsNCAA overrides this property.
	/// </summary>
	public virtual double RPI
	{
		get
		{
			return 0.0;
		}
	}

	/// <summary>
	/// Conference win rate rounded to three decimals, or 0 when there are no conference games.
	/// </summary>
	public double PourcentageArrondiConference
	{
		get
		{
			double result;
			if (this.VictoiresConference + this.DefaitesConference > 0)
			{
				result = Math.Round((double)this.VictoiresConference / (double)(this.VictoiresConference + this.DefaitesConference), 3);
			}
			else
			{
				result = 0.0;
			}
			return result;
		}
	}

	public int PositionConference
	{
		get
		{
			return this._positionConference;
		}
		set
		{
			this._positionConference = value;
		}
	}

	/// <summary>
	/// The tag is exposed as text. The setter uses Convert.ToInt32, so a non-numeric string throws
	/// and a null string gives 0.
	/// </summary>
	public string TagHyperlink
	{
		get
		{
			return this._tagHyperlink.ToString();
		}
		set
		{
			this._tagHyperlink = Convert.ToInt32(value);
		}
	}

	public string InformationsSupplementaires
	{
		get
		{
			return this._informationsSupplementaires;
		}
	}

	private string _imgsource;

	private int _id;

	/// <summary>
	/// Set to wins plus losses in the constructor; its setter leaves the win and loss fields
	/// unchanged.
	/// </summary>
	private int _joue;

	private int _victoires;

	private int _defaites;

	private double _attaque;

	private double _defense;

	private double _gamesBehind;

	private int _points;

	private Color _backColor;

	private int _position;

	private Equipe _equipe;

	private string _informationsSupplementaires;

	private LastGameTable[] _lastGames;

	private int _victoiresDomicile;

	private int _defaitesDomicile;

	private int _victoiresExterieur;

	private int _defaitesExterieur;

	private int _victoiresConference;

	private int _defaitesConference;

	private int _victoiresDivision;

	private int _defaitesDivision;

	private int _victoiresLast10;

	private int _defaitesLast10;

	/// <summary>
	/// Signed streak returned by Equipes_SVC.RechercherSerieEnCours for this team and competition.
	/// </summary>
	private int _serie;

	private int _positionConference;

	private RowData.CellProgressionType _progression;

	/// <summary>
	/// Previous rank minus current rank; positive when the team moved up.
	/// </summary>
	private int _progressionValue;

	/// <summary>
	/// Stays 0 unless SetTagHyperlinkEquipe sets it to 10.
	/// </summary>
	private int _tagHyperlink;
}

/// <summary>
/// Row variant for conference tables with an RPI. Its constructor takes the division counts right
/// after the conference counts and reorders them for the base call. It always passes false, so the
/// arrow follows the conference rank.
/// </summary>
public class ListTeamStandingsNCAA : ListTeamStandings
{
	public ListTeamStandingsNCAA(Competition competition, Equipe me, int id_pays, byte type_competition, Classement classement, Color _color, int position, int nombre_victoires_leader, int nombre_defaites_leader, int victoires_conference, int defaites_conferences, int victoires_division, int defaites_division, int nb_victoires_domicile, int nb_defaites_domicile, int nb_victoires_exterieur, int nb_defaites_exterieur, int nb_victoires_10_derniers_matchs, int nb_defaites_10_derniers_matchs, double pts_marques, double pts_encaisses, CompetitionEquipeNonRelegable equipe_non_relegable, List<TupleGameAndResult> derniersMatchs) : base(competition, me, id_pays, type_competition, classement, _color, position, nombre_victoires_leader, nombre_defaites_leader, victoires_conference, defaites_conferences, nb_victoires_domicile, nb_defaites_domicile, nb_victoires_exterieur, nb_defaites_exterieur, nb_victoires_10_derniers_matchs, nb_defaites_10_derniers_matchs, pts_marques, pts_encaisses, victoires_division, defaites_division, equipe_non_relegable, derniersMatchs, false)
	{
		try
		{
			// RPI is read only from a ClassementConferenceNCAA; any other classement gives 0.
			ClassementConferenceNCAA classementConferenceNCAA = classement as ClassementConferenceNCAA;
			bool flag = classementConferenceNCAA != null;
			if (flag)
			{
				this._rpi = classementConferenceNCAA.Rpi;
			}
			else
			{
				this._rpi = 0.0;
			}
			// For any conference classement, the base's generic position is replaced with the
			// conference position. This runs in its own try, after the base constructor has
			// finished.
			bool flag2 = classement is ClassementConference;
			if (flag2)
			{
				base.PositionConference = ((ClassementConference)classement).PositionConference;
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
		}
	}

	public override double RPI
	{
		get
		{
			return this._rpi;
		}
	}

	private double _rpi;
}

/// <summary>
/// Row of a trophy list that names two teams with their ids, image sources and season years.
/// </summary>
public class ListTrophiesCompetition
{
	public ListTrophiesCompetition(int idl, string _nomEquipe, string _nomEquipe2, int _id1, int _id2, string _source1, string _source2, int annee_debut, int annee_fin)
	{
		this._source2 = _source2;
		this._source1 = _source1;
		this._id2 = _id2;
		this._id1 = _id1;
		this._nomEquipe2 = _nomEquipe2;
		this._nomEquipe = _nomEquipe;
		this.idl = idl;
		this.annee_debut = annee_debut;
		this.annee_fin = annee_fin;
		// Both teams are resolved by id, and their IdEquipe values, not the raw ids, feed the link
		// tags.
		this._equipe1 = Equipes_SVC.RechercherEquipeParId(this.Id1);
		this._equipe2 = Equipes_SVC.RechercherEquipeParId(this.Id2);
		this.SetTagHyperlinks(this._equipe1.IdEquipe, this._equipe2.IdEquipe);
	}

	/// <summary>
	/// Applies the same rule as ListTeamStandings to each team separately, so neither, one or both
	/// tags may become 10.
	/// </summary>
	private void SetTagHyperlinks(int id_equipe_1, int id_equipe_2)
	{
		bool flag = !IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && id_equipe_1 > 0;
		if (flag)
		{
			bool flag2 = id_equipe_1 == Partie_Memoire.Equipe_id || id_equipe_1 == Partie_Memoire.EquipeNationaleId;
			if (flag2)
			{
				this._tagHyperlinkEquipe1 = 10;
			}
		}
		bool flag3 = !IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && id_equipe_2 > 0;
		if (flag3)
		{
			bool flag4 = id_equipe_2 == Partie_Memoire.Equipe_id || id_equipe_2 == Partie_Memoire.EquipeNationaleId;
			if (flag4)
			{
				this._tagHyperlinkEquipe2 = 10;
			}
		}
	}

	public Equipe Equipe1
	{
		get
		{
			return this._equipe1;
		}
		set
		{
			this._equipe1 = value;
		}
	}

	public Equipe Equipe2
	{
		get
		{
			return this._equipe2;
		}
		set
		{
			this._equipe2 = value;
		}
	}

	public int Idl
	{
		get
		{
			return this.idl;
		}
	}

	public int Id1
	{
		get
		{
			return this._id1;
		}
	}

	public int Id2
	{
		get
		{
			return this._id2;
		}
	}

	public string NomEquipe
	{
		get
		{
			return this._nomEquipe;
		}
	}

	public string NomEquipe2
	{
		get
		{
			return this._nomEquipe2;
		}
	}

	public string imgsource
	{
		get
		{
			return this._source1;
		}
	}

	public string imgsource2
	{
		get
		{
			return this._source2;
		}
	}

	public int Annee
	{
		get
		{
			return this.annee_debut;
		}
	}

	/// <summary>
	/// Returns "start/end" when both years are non-zero, the start year alone when only the start
	/// is set, and otherwise the end year, which prints "0" when neither year is set.
	/// </summary>
	public string AnneeSaison
	{
		get
		{
			string result;
			if (this.annee_debut != 0 && this.annee_fin != 0)
			{
				result = this.annee_debut + "/" + this.annee_fin;
			}
			else if (this.annee_debut != 0)
			{
				result = this.annee_debut.ToString();
			}
			else
			{
				result = this.annee_fin.ToString();
			}
			return result;
		}
	}

	public string TagHyperlinkEquipe1
	{
		get
		{
			return this._tagHyperlinkEquipe1.ToString();
		}
		set
		{
			this._tagHyperlinkEquipe1 = Convert.ToInt32(value);
		}
	}

	public string TagHyperlinkEquipe2
	{
		get
		{
			return this._tagHyperlinkEquipe2.ToString();
		}
		set
		{
			this._tagHyperlinkEquipe2 = Convert.ToInt32(value);
		}
	}

	private int idl;

	private string _nomEquipe;

	private string _nomEquipe2;

	private int _id1;

	private int _id2;

	private Equipe _equipe1;

	private Equipe _equipe2;

	private string _source1;

	private string _source2;

	private int annee_debut;

	private int annee_fin;

	private int _tagHyperlinkEquipe1;

	private int _tagHyperlinkEquipe2;
}
