/*
 * Fills a player's morale panel. It sets a morale icon tinted by the morale percentage and a
 * morale text, then lists that player's morale factors in two grids built from pooled UI objects.
 * SetJoueur stores the player and rebuilds. Remplir clears both grids, keeps only the factors
 * whose ValeurFacteur is above 3, and places each one in the positive or the negative grid
 * according to its runtime type. Each kept factor becomes one row with a circle image and a
 * description text. RechercherInlinesTextBlock turns that text into hyperlinks for any associated
 * competition, team, player or coach. A grid that receives no row shows a "none" placeholder
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Recompenses;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Partie;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMoraleController : MonoBehaviour
{
	public void SetJoueur(Joueur joueur)
	{
		// Remplir reads _joueur, so the player must be set before it runs.
		this._joueur = joueur;
		this.Remplir();
	}

	public void Remplir()
	{
		try
		{
			string sex = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);
			this.titre_bloc.Text = Localisation.GetStringFromResources("JOUEUR_HUMEUR" + sex);
			this.textblock_facteurs_positifs.Text = Localisation.GetStringFromResources("JOUEUR_HUMEUR_FACTEURS_POSITIFS") + Localisation.GetColon();
			this.textblock_facteurs_negatifs.Text = Localisation.GetStringFromResources("JOUEUR_HUMEUR_FACTEURS_NEGATIFS") + Localisation.GetColon();
			this.textblock_facteurs_negatifs.TextColor = GameController.This.StylesResources.ColorRed;
			this.textblock_facteurs_positifs.TextColor = GameController.This.StylesResources.ColorGreen;
			// Morale is treated as a value out of 100. For example a morale of 75 gives the colour
			// for 0.75.
			Color col = Couleurs.RechercherCouleurDepuisPourcentage(this._joueur.EtatDuJoueur.GetMoralJoueur() / 100.0);
			this.image_humeur.WantedWidth = 15f;
			this.image_humeur.WantedWidth = 30f;
			this.image_humeur.SetPath(EtatJoueurs_SVC.RechercherLIMageDuMoralDuJoueur(this._joueur));
			this.image_humeur.WantedWidth = 15f;
			this.image_humeur.imageComponent.color = col;
			this.textblock_humeur.Text = EtatJoueurs_SVC.RechercherLeMoralDuJoueurSousFormeDeTexte(this._joueur);
			// Only factors with ValeurFacteur above 3 are shown. Each one still goes to the
			// positive or the negative grid depending on its subclass.
			List<FacteurMoral> listePositifs = (from u in this._joueur.EtatDuJoueur.ListeFacteursMoral
			where u.ValeurFacteur > 3
			select u).ToList<FacteurMoral>();
			// Pooled children and row definitions are both cleared, so repeated calls do not stack
			// rows from earlier fills.
			GameController.This.Prefabs.ClearChildren(this.grid_facteurs_positifs.gameObject);
			this.grid_facteurs_positifs.Rows.Clear();
			GameController.This.Prefabs.ClearChildren(this.grid_facteurs_negatifs.gameObject);
			this.grid_facteurs_negatifs.Rows.Clear();
			int allPositifsCount = 0;
			int allNegatifsCount = 0;
			for (int i = 0; i < listePositifs.Count; i++)
			{
				// Returns [name, description]. Only the description is displayed further down.
				string[] nomEtDescriptionFacteur = PlayerMoraleController.RechercherLeNomEtLaDescriptionDUnFacteur(listePositifs[i], this._joueur);
				// Image and text come from the object pool. Column 0 holds the bullet and column 2
				// holds the text, and both are anchored at the vertical middle of the left edge.
				ExtendedImageController image = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedImage).GetComponent<ExtendedImageController>();
				GridElement imageGrid = image.GetComponent<GridElement>();
				imageGrid.column = 0;
				imageGrid.margin = MarginTypes.MarginEcartControlsSmall;
				RectTransform imageRect = image.transform as RectTransform;
				imageRect.anchorMin = new Vector2(0f, 0.5f);
				imageRect.anchorMax = new Vector2(0f, 0.5f);
				imageRect.pivot = new Vector2(0f, 0.5f);
				imageRect.offsetMin = Vector2.zero;
				imageRect.offsetMax = Vector2.zero;
				ExtendedTextController textblock = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
				GridElement textblockGrid = textblock.GetComponent<GridElement>();
				textblockGrid.column = 2;
				textblockGrid.margin = MarginTypes.MarginEcartControlsSmall;
				RectTransform textblockRect = textblock.transform as RectTransform;
				textblockRect.anchorMin = new Vector2(0f, 0.5f);
				textblockRect.anchorMax = new Vector2(0f, 0.5f);
				textblockRect.pivot = new Vector2(0f, 0.5f);
				textblockRect.offsetMin = Vector2.zero;
				textblockRect.offsetMax = Vector2.zero;
				this.RechercherInlinesTextBlock(textblock, nomEtDescriptionFacteur[1], listePositifs[i], this._joueur);
				// Each kept factor gets a new Auto-sized row, and both elements point at that last
				// row index. A factor that is neither subclass gets no row and no parent but is
				// still configured below.
				if (listePositifs[i] is FacteurMoralPositif)
				{
					this.grid_facteurs_positifs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
					imageGrid.row = this.grid_facteurs_positifs.Rows.Count - 1;
					textblockGrid.row = this.grid_facteurs_positifs.Rows.Count - 1;
					image.transform.SetParent(this.grid_facteurs_positifs.transform, false);
					textblock.transform.SetParent(this.grid_facteurs_positifs.transform, false);
					allPositifsCount++;
				}
				else if (listePositifs[i] is FacteurMoralNegatif)
				{
					this.grid_facteurs_negatifs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
					imageGrid.row = this.grid_facteurs_negatifs.Rows.Count - 1;
					textblockGrid.row = this.grid_facteurs_negatifs.Rows.Count - 1;
					image.transform.SetParent(this.grid_facteurs_negatifs.transform, false);
					textblock.transform.SetParent(this.grid_facteurs_negatifs.transform, false);
					allNegatifsCount++;
				}
				image.WantedHeight = 10f;
				image.WantedWidth = 10f;
				image.SetPath(GameController.This.Sprites.circle.texture);
			}
			// With no positive row, a single placeholder text row keeps the grid from being empty.
			if (allPositifsCount == 0)
			{
				this.grid_facteurs_positifs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
				ExtendedTextController textblock = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
				GridElement textblockGrid = textblock.GetComponent<GridElement>();
				textblockGrid.column = 2;
				textblockGrid.row = this.grid_facteurs_positifs.Rows.Count - 1;
				textblockGrid.margin = MarginTypes.MarginEcartControlsSmall;
				RectTransform textblockRect = textblock.transform as RectTransform;
				textblockRect.anchorMin = new Vector2(0f, 0.5f);
				textblockRect.anchorMax = new Vector2(0f, 0.5f);
				textblockRect.pivot = new Vector2(0f, 0.5f);
				textblockRect.offsetMin = Vector2.zero;
				textblockRect.offsetMax = Vector2.zero;
				textblock.GetXamlHyperlink(Localisation.GetStringFromResources("JOUEUR_MORAL_FACTEUR_AUCUN"), null, false, "Remplir", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\PlayerMoraleController.cs");
				textblock.transform.SetParent(this.grid_facteurs_positifs.transform, false);
			}
			// Placeholder for the negative grid. It uses a different margin type from the positive
			// one.
			if (allNegatifsCount == 0)
			{
				this.grid_facteurs_negatifs.Rows.Add(new DefinitionGridRow(SizeTypes.Auto, 0f, 0f, 0f));
				ExtendedTextController textblock = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText).GetComponent<ExtendedTextController>();
				GridElement textblockGrid = textblock.GetComponent<GridElement>();
				textblockGrid.column = 2;
				textblockGrid.row = this.grid_facteurs_negatifs.Rows.Count - 1;
				textblockGrid.margin = MarginTypes.MarginTextVerticalSmall;
				RectTransform textblockRect = textblock.transform as RectTransform;
				textblockRect.anchorMin = new Vector2(0f, 0.5f);
				textblockRect.anchorMax = new Vector2(0f, 0.5f);
				textblockRect.pivot = new Vector2(0f, 0.5f);
				textblockRect.offsetMin = Vector2.zero;
				textblockRect.offsetMax = Vector2.zero;
				textblock.GetXamlHyperlink(Localisation.GetStringFromResources("JOUEUR_MORAL_FACTEUR_AUCUN"), null, false, "Remplir", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\PlayerMoraleController.cs");
				textblock.transform.SetParent(this.grid_facteurs_negatifs.transform, false);
			}
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Remplir"));
		}
	}

	/// <summary>
	/// Builds the hyperlink list for the description, then hands the text and links to the
	/// textblock. The tokens "#c1", "#t1", "#j1" and "#coach1" are the placeholders in the text
	/// that each link replaces. An id of 0 or less means no association, and no link is added for
	/// it.
	/// </summary>
	private void RechercherInlinesTextBlock(ExtendedTextController textblock, string texte, FacteurMoral facteurMoral, Joueur _joueur)
	{
		try
		{
			List<AffichageDesHyperlinks> textBlockHyperlinks = new List<AffichageDesHyperlinks>();
			if (facteurMoral.IdCompetitionAssociee > 0)
			{
				// A phase index above 0 and not equal to 255 links the specific competition phase.
				// Any other value links the whole competition.
				if (facteurMoral.IndexPhaseAssociee > 0 && facteurMoral.IndexPhaseAssociee != 255)
				{
					Competition competition = Competitions_SVC.RechercherCompetitionParId(facteurMoral.IdCompetitionAssociee);
					// The phase is looked up from the competition rules by its index, and its Id
					// is passed to the link.
					PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex(facteurMoral.IndexPhaseAssociee);
					AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c1", facteurMoral.IdCompetitionAssociee, phase.Id, ref textBlockHyperlinks, true, false);
				}
				else
				{
					AffichageDesHyperlinks.AjouterUneCompetition("#c1", facteurMoral.IdCompetitionAssociee, ref textBlockHyperlinks, true, false);
				}
			}
			if (facteurMoral.IdEquipeAssociee > 0)
			{
				AffichageDesHyperlinks.AjouterUneEquipe("#t1", facteurMoral.IdEquipeAssociee, ref textBlockHyperlinks, true, false);
			}
			if (facteurMoral.IdJoueurAssocie > 0)
			{
				AffichageDesHyperlinks.AjouterUnJoueur("#j1", facteurMoral.IdJoueurAssocie, ref textBlockHyperlinks, true, false);
			}
			if (facteurMoral.IdCoachAssocie > 0)
			{
				AffichageDesHyperlinks.AjouterUnCoach("#coach1", facteurMoral.IdCoachAssocie, ref textBlockHyperlinks, true, false);
			}
			textblock.GetXamlHyperlink(texte, textBlockHyperlinks, false, "RechercherInlinesTextBlock", "C:\\LanlaVia\\trunk\\dev\\BPM\\PBM2018\\PBM2018\\Assets\\Prefabs\\Players\\PlayerMoraleController.cs");
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, base.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherInlinesTextBlock"));
		}
	}

	/// <summary>
	/// Resolves the localised name and description of a factor from its keys plus the sex suffix.
	/// It is static, so other panels can call it.
	/// </summary>
	public static string[] RechercherLeNomEtLaDescriptionDUnFacteur(FacteurMoral facteur, Joueur joueur)
	{
		string textNom = string.Empty;
		string textDescription = string.Empty;
		string sex = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
		switch (facteur.TypeFacteur)
		{
		// Type 102 stores a reward id in ComplementFacteur as a string. It is parsed with
		// int.Parse, which throws when the value is not numeric, and the reward name replaces
		// "#r1" in the description.
		case 102:
		{
			RecompenseIndividuelleJoueur recompense = RecompensesJoueur_SVC.RechercherRecompenseParId(int.Parse(facteur.ComplementFacteur));
			textNom = Localisation.GetStringFromResources(facteur.CleLocalisationNomFacteur + sex);
			textDescription = Localisation.GetStringFromResources(facteur.CleLocalisationDescription + sex).Replace("#r1", Recompenses_SVC.RechercherLeNomDeLaRecompense(recompense, true));
			break;
		}
		default:
			textNom = Localisation.GetStringFromResources(facteur.CleLocalisationNomFacteur + sex);
			textDescription = Localisation.GetStringFromResources(facteur.CleLocalisationDescription + sex);
			break;
		}
		return new string[]
		{
			textNom,
			textDescription
		};
	}

	public ExtendedTextController titre_bloc;

	public ExtendedTextController textblock_facteurs_positifs;

	public ExtendedTextController textblock_facteurs_negatifs;

	public ExtendedImageController image_humeur;

	public ExtendedTextController textblock_humeur;

	public ExtendedGrid grid_facteurs_positifs;

	public ExtendedGrid grid_facteurs_negatifs;

	private Joueur _joueur;
}
