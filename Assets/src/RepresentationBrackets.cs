using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Permet de stocker la représentation des brackets dans notre code, pour que l'affichage est des formes logiques.
/// </summary>
public class RepresentationBrackets
{
    List<TourBrackets> _tours;
    List<Tuple<List<NoeudBracket>, byte>> _noeuds;

    public RepresentationBrackets()
    {
        _tours = new List<TourBrackets>();
        _noeuds = new List<Tuple<List<NoeudBracket>, byte>>();
    }

	/// <summary>
	/// Ajoute un point de connexion de bracket au duel spécifié.
	/// </summary>
	public void AjouterNoeud(PlayoffsDualController duel_UC, byte tour, byte index_serie)
	{
		try
		{
			var lNoeudsBracket = RechercherListeEnFonctionDuTour(tour, true);

			int index = 0;
			// The loop stops at the first node whose IndexSerie is not above index_serie, and
			// index ends on that node's position. An empty list, or a first node already at or
			// below index_serie, gives 0.
			for (int i = 0;  i < lNoeudsBracket.Item1.Count && lNoeudsBracket.Item1[i].IndexSerie > index_serie; i++)
			{
				index = i + 1;
			}

			var rect = duel_UC.transform as RectTransform;
			// Anchors and pivot are set to the top-left corner so that positions can be given as
			// offsets from the top of the bracket.
			rect.anchorMin = new Vector2(0, 1);
			rect.anchorMax = new Vector2(0, 1);
			rect.pivot = new Vector2(0, 1);
			rect.offsetMin = new Vector2(0, 0);
			rect.offsetMax = new Vector2(0, 0);

			lNoeudsBracket.Item1.Insert(index, new NoeudBracket(duel_UC, index_serie, tour));
		}
		catch (Exception ex)
		{
			LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
		}
	}

	/// <summary>
	/// Recherche la liste entre les noeuds et les liens qui correspond au tour spécifié.
	/// </summary>
	/// <param name="tour">Tour que l'on souhaite retrouvé</param>
	/// <param name="ajouter">Si aucun tour n'est retrouvé, on peut spécifié si on souhaite le crée. False par défaut</param>
	private Tuple<List<NoeudBracket>, byte> RechercherListeEnFonctionDuTour(byte tour, bool ajouter = false)
	{
		Tuple<List<NoeudBracket>, byte> r_listeNoeud = null;

		// Each round appears only once in _noeuds, because a new one is created only when this
		// lookup finds nothing.
		r_listeNoeud = _noeuds.Where(u => u.Item2 == tour).FirstOrDefault();

		if (r_listeNoeud == null && ajouter)
		{
			r_listeNoeud = new Tuple<List<NoeudBracket>, byte>(new List<NoeudBracket>(), tour);

			if (_noeuds.Count > 0)
			{
				// Il faut l'intercaler au bon endroit.
				int index = 0;
				// The new round goes just after the leading run of rounds it comes after, so the
				// list stays in round order as long as it was already sorted.
				for (int i = 0; i < _noeuds.Count && LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.EstCeQueLeTourEstPosterieur(tour, _noeuds[i].Item2); i++)
				{
					index = i + 1;
				}
				_noeuds.Insert(index, r_listeNoeud);
			}
			else // Sinon, c'est le seul, on l'ajoute simplement
			{
				_noeuds.Add(r_listeNoeud);
			}
		}

		return r_listeNoeud;
	}

    #region P R O P E R T I E S

    public List<TourBrackets> Tours
    {
        get { return _tours; }
    }

    public List<Tuple<List<NoeudBracket>, byte>> Noeuds
    {
        get { return _noeuds; }
    }

    #endregion
}

/// <summary>
/// Permet de représenter les tours d'un bracket sur l'interface.
/// </summary>
public class TourBrackets
{
    byte _indexTour;
    string _nom;

    public TourBrackets()
    {
        // 10 is the default round index when none is given.
        _indexTour = 10;
        _nom = string.Empty;
    }

    public TourBrackets(byte index_tour, string nom)
    {
        _indexTour = index_tour;
        _nom = nom;
    }

    #region P R O P E R T I E S

    public byte IndexTour
    {
        get { return _indexTour; }
    }

    public string Nom
    {
        get { return _nom; }
    }

    #endregion
}
