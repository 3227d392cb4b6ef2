using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Matchs;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayoffsDualController : MonoBehaviour
{
	public PlayoffsTeamController[] _equipesUC;
	Equipe _equipe1;
	Equipe _equipe2;
	int _nbMatchs;
	public bool isInitialised;

	DisplayBracketsController _parent;

	#region FILLING

	/// <summary>
	/// Fills one pairing from its calendar matches, first match first. With inverserOrdre the first
	/// match's away team goes in the top slot. Any exception is logged and the pairing stays partly
	/// filled.
	/// </summary>
	public void RemplirLeDuelDesEquipes(List<CalendrierMatch> _listeMatchs, bool afficher_logos, DisplayBracketsController parent, bool inverserOrdre = false)
	{
		try
		{
			_parent = parent;
			_nbMatchs = _listeMatchs.Count;
			// On initialise le trombi.
			_equipesUC[0].Init();
			_equipesUC[1].Init();

			// On cache les logos s'il le faut
			_equipesUC[0].AfficherLogo(afficher_logos);
			_equipesUC[1].AfficherLogo(afficher_logos);


			// GESTION DES RESULTATS //

			// Attention, le premier calendrierMatch est celui de la partie "aller" du duel.
			// Il faut rappatrier la seconde rencontre (Retour) en data a afficher
			// Les CalendrierMatch ne sont pas ordonnees de maniere a avoir les matchs Home/Away dans l'ordre Home/Away
			int[] nbVictoires = new int[2] { 0, 0 };
			int[] pointsParEquipe = new int[2] { 0, 0 };
			// Slot 0 always holds _equipe1, whatever side it played on in each match, so every
			// result is read from _equipe1's point of view.
			for (int i = 0; i < _listeMatchs.Count; i++)
			{
				if (i == 0)
				{
					if (!inverserOrdre)
					{
						_equipe1 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_listeMatchs[i].EquipeHome);
						_equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_listeMatchs[i].EquipeAway);
					}
					else
					{
						_equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_listeMatchs[i].EquipeHome);
						_equipe1 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_listeMatchs[i].EquipeAway);
					}

					RemplirLeNomDesEquipes();
				}

				// on va chercher le resultat correspondant a ce match la.
				ResultatMatch rm = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(_listeMatchs[i].IdMatch);

				if (rm != null)
				{
					// _equipe1 was home in this match, so ScoreHome belongs to slot 0; otherwise
					// the scores are swapped.
					if(_equipe1.IdEquipe == _listeMatchs[i].EquipeHome)
					{
						bool is_victoire = false;
						// A draw counts as a win for the away team in both branches, since only
						// ScoreHome > ScoreAway makes home the winner.
						if (rm.ScoreHome > rm.ScoreAway)
						{
							is_victoire = true;
							nbVictoires[0]++;
							pointsParEquipe[0] += rm.ScoreHome;
							pointsParEquipe[1] += rm.ScoreAway;
						}
						else
						{
							nbVictoires[1]++;
							pointsParEquipe[0] += rm.ScoreHome;
							pointsParEquipe[1] += rm.ScoreAway;
						}
					
						// Score index i is the position of the match in the list, so a team row
						// needs at least as many score slots as the series has matches.
						_equipesUC[0].SetScore(i, rm.ScoreHome, rm, _listeMatchs[i], is_victoire);
						_equipesUC[1].SetScore(i, rm.ScoreAway, rm, _listeMatchs[i], !is_victoire);
					}
					else
					{
						bool is_victoire = false;
						if (rm.ScoreHome > rm.ScoreAway)
						{
							is_victoire = false;
							nbVictoires[1]++;
							pointsParEquipe[1] += rm.ScoreHome;
							pointsParEquipe[0] += rm.ScoreAway;
						}
						else
						{
							is_victoire = true;
							nbVictoires[0]++;
							pointsParEquipe[1] += rm.ScoreHome;
							pointsParEquipe[0] += rm.ScoreAway;
						}
						_equipesUC[0].SetScore(i, rm.ScoreAway, rm, _listeMatchs[i], is_victoire);
						_equipesUC[1].SetScore(i, rm.ScoreHome, rm, _listeMatchs[i], !is_victoire);
					}
				}
			}

			// on parcourt le calendrier match pour voir : 

			// Si la serie est terminee ? on compare le nb de viktoires de chaque. On Affiche un halo vert a l equipe gagnante
			if (nbVictoires[0] + nbVictoires[1] == _listeMatchs.Count)
			{
				// Cas particulier de la seconde place d'une serie a 2.
				// On doit etre en mesure de comparer les points obtenus par le dernier tour
				if (_listeMatchs.Count == 2)
				{
					// Equal totals or equal win counts leave neither team marked as the winner, so
					// both rows show as having lost.
					_equipesUC[0].SetSerieTerminee(true, pointsParEquipe[0] > pointsParEquipe[1]);
					_equipesUC[1].SetSerieTerminee(true, pointsParEquipe[1] > pointsParEquipe[0]);
				}
				else
				{
					_equipesUC[0].SetSerieTerminee(true, nbVictoires[0] > nbVictoires[1]);
					_equipesUC[1].SetSerieTerminee(true, nbVictoires[1] > nbVictoires[0]);
				}
			}
			else
			{
				_equipesUC[0].SetSerieTerminee(false, false);
				_equipesUC[1].SetSerieTerminee(false, false);
			}
		}
		catch (Exception ex)
		{
			LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}


	private void RemplirLeNomDesEquipes()
	{
		try
		{
			_equipesUC[0].SetNomEquipe(_equipe1);
			_equipesUC[1].SetNomEquipe(_equipe2);

			isInitialised = true;
		}
		catch (Exception ex)
		{
			LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	public float GetHeight()
	{
		// The 5 is the spacing added between the two team rows.
		return _equipesUC[0].GetHeight() + _equipesUC[1].GetHeight() + 5;
	}

	#endregion

	public void GridRefreshed(Assets.Scripts.UIElements.ExtendedGrid grid)
	{
		var self = transform as RectTransform;

		// Compares this rect with the summed grid tracks; a gap over one pixel, or a zero-size
		// rect that is not laid out yet, triggers a new layout pass.
		var fValue1 = self.rect.width - grid.Columns.Sum(u => u.ActualWidth);
		var fValue2 = self.rect.height - grid.Rows.Sum(u => u.ActualHeight);

		// Sometimes the height is off by 2 or 3 pixels, when correcting the display size, we have to recompute the positions.
		if ( Math.Abs(fValue1) > 1 || Math.Abs(fValue2) > 1 || self.rect.width == 0 || self.rect.height == 0)
		{
			RefreshPositions();
		}
	}

	/// <summary>
	/// Passes the request up to the bracket view, because positions depend on every pairing and not
	/// only on this one.
	/// </summary>
	public void RefreshPositions()
	{
		if(_parent != null)
		{
			_parent.RefreshPositions();
		}
	}
}
