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
	/// Classe implémentant l'action de faire écran sur un joueur.
	/// </summary>
	[XmlRoot("FaireEcran", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
	public class FaireEcran : FondamentalOffensif
	{
		#region Proprietes
		/// <summary>
		/// Surcharge indiquant que l'élément ne doit pas posséder le ballon.
		/// </summary>
		public override bool DoitPossederLaBalle
		{
			get
			{
				return false;
			}
		}
        /// <summary>
        /// Valeur par défaut associée à l'élément dans la table FONDAMENTAL_BASKET.
        /// </summary>
        public override int ValeurInteger
        {
            get
            {
                // Code of this element in the FONDAMENTAL_BASKET table; it must stay in line with
                // the stored data.
                return 12;
            }
        }
		/// <summary>
		/// Durée de l'attente passée en paramètre, en ms.
		/// </summary>
		[XmlElement("dams853")]
		public int DureeAttenteEnMs
		{
			get; set;
		}
		/// <summary>
		/// Attente effectuée par le joueur en ms.
		/// </summary>
		public double AttenteEffectueeEnMs
		{
			get; set;
		}
		/// <summary>
		/// Numéro du joueur sur qui l'on fait écran.
		/// </summary>
		[XmlElement("ecndlkje1")]
		public int SurQuiJeFaisLEcran
		{
			get; set;
		}

		/// <summary>
		/// Position du joueur sur qui l'on fait écran. Particularité, cette position n'est pas disponible à la lecture d'un XML, il faudra la recalculer.
		/// </summary>
        public Position PositionDuJoueurSurQuiJeFaisLEcran
        {
            // Has no XmlElement and is filled only on the first FaisTonBoulot iteration; after
            // deserialization it stays null until then.
            get; set;
        }
		#endregion

		#region Constructeurs
		/// <summary>
		/// Constructeur par défaut.
		/// </summary>
		public FaireEcran()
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
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

			try
			{
				// Lors de la première itération, je rechercher la position du joueur sur lequle je fais éran
				if (this.NombreIterations == 0)
				{
                    // SurQuiJeFaisLEcran is 1-based, hence the -1; a value of 0 or above the team
                    // size throws and is only logged. The position is captured once, on the first
                    // iteration, because it is not read from XML.
                    PositionDuJoueurSurQuiJeFaisLEcran = req.Parent.Equipes[(int)req.RangEquipeDuJoueurConcerne].Joueurs[this.SurQuiJeFaisLEcran - 1].GetLastPosition();

					// Je choisis aussi l'animation utilisée
					this.ChoisirLAnimation(req);
				}

				// On applique les conclusions si l'occasion existe
				if (req.Parent.ActionPrecedente != null || (rep = this.EstCeQueJeFaisUneFauteOffensive(req, rep, 0d, 1)).ActionPrecedente != null)
				{
					// On ajuste un peu pour la forme
					req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
				}
				else
				{
					// The iteration counter is only increased here, so while a foul or previous
					// action keeps the first branch, the screen position is looked up again on
					// every tick.
					req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), this.PositionDuJoueurSurQuiJeFaisLEcran, this);

					// Je fais avancer ma compteuse d'itérations
					this.NombreIterations++;

					// Je mets à jour la durée de l'attente
					this.AttenteEffectueeEnMs = this.AttenteEffectueeEnMs + Systemes_CONSTANTES.INTERVAL_TICK;

					// Je fatigue le joueur
					this.FatiguerLeJoueur(req);

					// On estime que l'item d'attente est atteint
					if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
					{
						// Uses >= on a double accumulator; a duration of 0 or less is reached on
						// the first tick that completes.
						rep.IsAtteint = true;

						// Je finis l'attente
						this.AppliquerLesEvenementsDeFinDeBoulot(req);
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
			}

			// On retourne ma réponse
			return rep;
		}
		/// <summary>
		/// Fait le boulot associé à l'élément en fonction des paramètres de l'interface.
		/// Version rapide destinée à faire avancer le joueur des ticks dont il a besoin plus efficacement qu'en une seule execution.
		/// </summary>
		/// <param name="reqFaitTonBoulot">Requête décrivant le contexte de l'exécution.</param>
		/// <param name="duree_action_avant">Durée en ticks de l'action déjà écoulée. </param>
		/// <param name="duree_de_l_action_en_ticks">Durée des actions restantes en ticks à partager s'il se produit un évenement diminuant la durée de l'action. </param>
		/// <returns>Réponse retournant les résultats de l'exécution.</returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
		{
			// Je convertis ma requete
			var req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

			// Je crée une réponse pour mon joueur
			var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

			try
			{
				// Je calcule mon nombre de ticks
				double ticksAction = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;

				// On applique les conclusions si l'occasion existe
				if (req.Parent.ActionPrecedente != null || (rep = this.EstCeQueJeFaisUneFauteOffensive(req, rep, ticksAction, duree_de_l_action_en_ticks)).ActionPrecedente != null)
				{
					// Je régule la durée des actions si une faute est certaine
					if (rep.ActionPrecedente != null)
					{
						// When a foul is certain, the remaining duration is cut to a random value
						// from 1 up to and including its current value; Next has an exclusive
						// upper bound, hence the + 1. A duration of 1 or less is left as it is.
						if (duree_de_l_action_en_ticks > 1)
							duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);
					}
				}
				else
				{
					// Je fatigue le joueur
					this.FatiguerLeJoueur(req);

					// On estime que l'item d'attente est atteint
					rep.IsAtteint = true;

					// Je finis l'attente
					this.AppliquerLesEvenementsDeFinDeBoulot(req);
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
			}

			// On retourne ma réponse
			return rep;
		}
		/// <summary>
		/// Retourne le code langage de l'item. (texte présent dans le fondamental).
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Localisation.GetStringFromResources("NEWSYS_12");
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
			retour[0] = new List<double>();
			retour[1] = new List<double>();

			// Pour chaque tick
			try
			{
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
			return (FaireEcran)MemberwiseClone();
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
            // Before the first FaisTonBoulot call, or after XML loading, both the chosen animation
            // and the position may still be null.
            return new AnimationToDisplay(this._AnimationChoisie, 1, PositionDuJoueurSurQuiJeFaisLEcran);
		}
		#endregion

		#region methodes privées
		/// <summary>
		/// Choisit l'animation utilisée pour l'écran.
		/// </summary>
		/// <param name="req">Requete FaitTonBoulotJoueur associée concernée.</param>
		private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
		{
			try
			{
				// Always the same animation here; the req parameter is not used.
				this._AnimationChoisie = Representations_CONSTANTES.FaireEcran1;
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
			}
		}
		#endregion
	}
}
