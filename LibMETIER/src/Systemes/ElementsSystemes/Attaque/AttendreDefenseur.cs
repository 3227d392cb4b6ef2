using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;

using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibLOCA;

using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
	/// <summary>
	/// Classe implémentant la logique d'une attente devant un joueur défendant, l'estimation de sa position déduite du temps.
	/// </summary>
	[XmlRoot("ASffB745666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
	public class AttendreDefenseur : FondamentalDefensif
	{
		#region Proprietes
		/// <summary>
		/// Retourne faux.
		/// </summary>
		public override bool DoitPossederLaBalle
		{
		    get
		    {
		        return false;
		    }
		}

        /// <summary>
        /// Valeur retournée dans la table FondamentalBasket
        /// </summary>
		public override int ValeurInteger
        {
            get
            {
                // Code of this element in the FondamentalBasket table; changing it breaks the link
                // with stored data.
                return 10;
            }
        }
		/// <summary>
		/// Indique que le joueur se trouve dans une attente immobile stricte du joueur. L'information est ignorée. 
		/// </summary>
        public bool IsAttenteStricte
        {
            get; set;
        }
		/// <summary>
		/// Cumul de l'attente effectuée par le joueur en ms.
		/// </summary>
		public int AttenteEffectueeEnMs
		{
			get; set;
		}

		/// <summary>
		/// Durée d''attente du joueur face au défenseur passée en paramètre de l'élément.
		/// </summary>
		[XmlElement("dams754")]
		public int DureeAttenteEnMs
		{
			get; set;
		}
		#endregion

		#region Constructeurs
		/// <summary>
		/// Constructeur par défaut
		/// </summary>
		public AttendreDefenseur()
			: base()
		{
		}
		#endregion

		#region Methodes override des méthodes parent
		/// <summary>
		/// Fait le boulot associé à l'élément en fonction des paramètres de l'interface.
		/// </summary>
		/// <param name="requete">Requête décrivant le contexte de l'exécution.</param>
		/// <returns>Réponse retournant les résultats de l'exécution.</returns>
		public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
		{
		    // Je convertis ma requete
		    ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;

			// Je crée une réponse pour mon joueur
		    var rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(req);

			// Any exception is logged and swallowed, so rep is returned as built so far and
			// IsAtteint stays false; the element is then simply not reached on this tick.
			try
			{
				// On applique les conclusions si l'occasion existe
				if (req.Parent.ActionPrecedente != null)
				{
					// On ajuste un peu pour la forme
					req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
				}
				else
				{
					// Je fais avancer ma compteuse d'itérations
					this.NombreIterations++;

					if (this.IsAttenteStricte)
					{
						// Both branches add the same target position, so IsAttenteStricte has no
						// effect on movement.
						req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
					}
					else
					{
						req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
					}

					// Je mets à jour la durée de l'attente
					this.AttenteEffectueeEnMs = this.AttenteEffectueeEnMs + Convert.ToInt32(Systemes_CONSTANTES.INTERVAL_TICK);

					// Je fatigue le joueur
					this.FatiguerLeJoueur(req);

					// On estime que l'item d'attente est atteint
					if (!(this.AttenteEffectueeEnMs < this.DureeAttenteEnMs))
					{
						// Reached once the accumulated wait is at least DureeAttenteEnMs; with a
						// duration of 0 or less this happens on the first tick that runs.
						rep.IsAtteint = true;

						// Je finis l'attente
						this.AppliquerLesEvenementsDeFinDeBoulot(req);
					}
				}
			}
			catch (Exception e)
			{
				// Logged with the type and method name; execution continues and the partial
				// response is returned.
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
			}

			// On retourne ma réponse
			return rep;
		}
		/// <summary>
		/// Retourne le code langage de l'item.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Localisation.GetStringFromResources("NEWSYS_10");
		}
		#endregion

		#region Methodes abstraites des classes parents
		/// <summary>
		/// Retourne une estimation des positions (indices x et y) occupées durant le temps de jeu du match. Seulement, ici, temps de jeu.
		/// </summary>
		/// <returns>Listes des coordonnées de la position courante du joueur pour toute la durée du temps de jeu.</returns>
		public override List<double>[] PositionsEstimees(Position _positionInitiale)
		{
			// Je déclare mon retour
			var retour = new List<double>[2];
			// Both lists are created before the try, so callers get two lists, possibly empty,
			// even when the duration computation throws.
			retour[0] = new List<double>();
			retour[1] = new List<double>();

			// Pour chaque tick
			try
			{
				// The loop below runs max + 1 times, so the lists hold one entry per tick plus the
				// starting point; for a duration of 0 they still hold one position.
				var max = this.DureeElementEnTicks(_positionInitiale);
				for (var i = 0; i <= max; i++)
				{
					// J'ajoute la position
					retour[0].Add(_positionInitiale.X);
					retour[1].Add(_positionInitiale.Y);
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
			}

			// Je retourne le donnée
			return retour;
		}
		/// <summary>
		/// Méthode permettant de retourner la durée de l'élément pour un joueur prenant sa place.
		/// </summary>
		/// <param name="_positionInitiale">Position initiale.</param>
		/// <returns>Durée de l'élément.</returns>
		public override int DureeElementEnTicks(Position _positionInitiale)
		{
			// Je cacule le nombre d'iterations a faire pour reellement retourner sur le terrain
			return Convert.ToInt32(Math.Ceiling(this.DureeAttenteEnMs / System.Convert.ToDouble(Systemes_CONSTANTES.INTERVAL_TICK)));
		}
		/// <summary>
		/// Retourne une copie de l'objet.
		/// </summary>
		/// <returns></returns>
		public override FondamentalBasket Clone()
		{
			// Je retourne la copie
			return (AttendreDefenseur)MemberwiseClone();
		}
		/// <summary>
		/// Méthode permettant de gérer la fatigue du joueur consécutivement à un déplacement.
		/// </summary>
		/// <param name="req">Requête FaitTonBoulotJoueur associée concernée.</param>
		public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
		{
		}

		/// <summary>
		/// Méthode de base permettant de retourner l'animation de représentation associée à l'élement de système.
		/// </summary>
		/// <returns>Affichable associé.</returns>
		public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, Matchs.Joue.MatchJoue matchParent, int match_en_cours)
		{
			// Je déclare mes valeurs de retour
			Position animPosition = null;
			// If an exception is caught below, animation and animPosition stay null and are passed
			// as they are to AnimationToDisplay.
			AnimationDetails animation = null;
			var animTaille = 1.0f;

			try
			{
				var maPosition = humain.GetPositionFromTicks(match_en_cours);

				// Si on se situe dans l'action
				bool isDroite = matchParent.Score.IsDroite;
				// Both branches pick the same animation, so the inside or outside test does not
				// change the result.
				if (matchParent.EstCeQueLeJoueurEstALInterieur(maPosition, isDroite))
				{
					// Les animations d'attaque sont affichées
					animation = Representations_CONSTANTES.AttendreSansBallon;
				}
				// Sinon
				else
				{
					animation = Representations_CONSTANTES.AttendreSansBallon;
				}

				// Je vérifie si le joueur a le ballon
				int rang = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);
				// A rank of -1 means nobody holds the ball, so the animation follows the ball
				// itself instead of a player.
				if (rang > -1)
				{
					// Je récupère la position du joueur ayant le ballon
					animPosition = new Position(matchParent.Equipes[(int)matchParent.GetRangEquipeQuiALaBalle()].Joueurs[rang].GetPositionFromTicks(match_en_cours));
				}
				else
				{
					// Je récupère la position du ballon
					animPosition = new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours));
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
			}

			// Je retourne mes infos d'animations
			return new AnimationToDisplay(animation, animTaille, animPosition);
		}
		#endregion
	}
}
