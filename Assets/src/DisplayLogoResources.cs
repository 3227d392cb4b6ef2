/*
 * Shows one kind of logo resource as a grid of clickable thumbnails and reports the chosen
 * resource through the ChoiceChanged event. ressources and buttons are parallel lists: buttons[i]
 * is the thumbnail of ressources[i], and selection by click, by id or at random maps an index back
 * to its resource. Init must run first, since it creates both lists and stores the two ARGB colors
 * used to tint thumbnails. ModificationMotifsAffiches refills a pattern grid from a form's
 * selection, and ModifierCouleurs redraws every thumbnail when the colors change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Images;
using LibLOCA;
using LibSVC.Images;


	public class DisplayLogoResources : MonoBehaviour
	{
		#region Variables

		/// <summary>
		/// Container that receives the thumbnail items and is emptied when patterns are reloaded.
		/// </summary>
		public GameObject parentResources;
        
		public List<RessourceGenerationImage> ressources;
		public List<ItemLogoController> buttons;

		/// <summary>
		/// ARGB colors used when drawing thumbnails, kept so that buttons added later use the
		/// latest colors.
		/// </summary>
		private int couleur1, couleur2;

		#endregion

		public event EventHandler<ChoiceChangedEventArgs> ChoiceChanged;

		#region Public methods

		public void Init(int couleur1, int couleur2)
		{
			this.couleur1 = couleur1;
			this.couleur2 = couleur2;
			ressources = new List<RessourceGenerationImage>();
			buttons = new List<ItemLogoController>();
		}

		/// <summary>
		/// Replaces ressources with every resource of the given type and appends one button per
		/// resource, so the lists stay aligned only when buttons starts empty.
		/// </summary>
		public void ChargerRessources(int typeRessource)
		{
			ressources = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(typeRessource);

			foreach (var ressource in ressources)
			{
				AjoutBoutonRessource(ressource);
			}
		}

		private void AjoutBoutonRessource(RessourceGenerationImage ressource)
		{
			try
			{
				Texture2D texture = null;
				List<Color> listCouleursToApplicate = new List<Color>();
                listCouleursToApplicate.Add(couleur1.GetColorFromARGB32());
                listCouleursToApplicate.Add(couleur2.GetColorFromARGB32());

                //Cas des formes dont le motif forme un tout
                if (ressource.TypeRessource == 1)
				{
					// Forms get a composite thumbnail with their first linked pattern and outline;
					// other types are drawn alone in the two colors.
					texture = ConstruireVignetteForme(ressource, listCouleursToApplicate);

				}
				else
				{
					ressource.GetImage(listCouleursToApplicate);
					texture = ressource.TransformerImageEnBitmapImage();
				}

				var go = Instantiate(GameController.This.Prefabs.ItemLogo);
				var item = go.GetComponent<ItemLogoController>();

				item.Init(texture, OnChoiceClick);
				// Items are 80 by 100, and ItemLogoController fits the image in a box 20 units
				// smaller each way.
				item.SetSize(80f, 100.0f);
				this.buttons.Add(item);
				item.transform.SetParent(parentResources.transform, false);

			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
		#endregion

		#region Click event

		/// <summary>
		/// Marks the clicked item, unselects every other one and records its index. For example, a
		/// click on the third button gives selected 2 and raises ChoiceChanged with ressources[2].
		/// </summary>
		public void OnChoiceClick(ItemLogoController item)
		{
			try
			{
				int it = 0;
				int selected = 0;
				item.Select();
				foreach (ItemLogoController bt in buttons)
				{
					if (bt != item) { bt.UnSelect(); }
					else { bt.Select(); selected = it; }
					it++;
				}

				ChoiceChanged.Invoke(null, new ChoiceChangedEventArgs(ressources[selected]));
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Forwards an event from another source through this grid's ChoiceChanged, doing nothing
		/// when there is no subscriber.
		/// </summary>
		public void OnChoiceChanged(object sender, ChoiceChangedEventArgs e)
		{
			if (ChoiceChanged != null)
				ChoiceChanged(sender, e);
		}
		#endregion

		#region Sélection d'une ressource

		/// <summary>
		/// Scans ressources for the id, selects the button at the same index, then raises
		/// ChoiceChanged with this grid as sender. An id not in the list ends in an exception that
		/// is caught and logged.
		/// </summary>
		public void SetSelected(int idRessource)
		{
			try
			{
				int cpt = 0;
				while (idRessource != ressources[cpt].Id) { cpt++; }
				buttons[cpt].Select();

				ChoiceChanged.Invoke(this, new ChoiceChangedEventArgs(ressources[cpt]));
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		public void RandomSelection()
		{
			try
			{

				if (ressources.Count > 0)
				{
					foreach (ItemLogoController item in buttons)
					{
						item.UnSelect();
					}
                
					// Range with int bounds excludes the maximum, so the index is 0..Count-1; an
					// empty list leaves the selection untouched and raises nothing.
					int selected = UnityEngine.Random.Range(0, ressources.Count);
					buttons[selected].Select();
					ChoiceChanged.Invoke(null, new ChoiceChangedEventArgs(ressources[selected]));
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Subscribed to the form grid. It rebuilds this grid from the patterns linked to the
		/// chosen form, selects the first one and raises ChoiceChanged so the logo takes that
		/// pattern.
		/// </summary>
		public void ModificationMotifsAffiches(object sender, ChoiceChangedEventArgs e)
		{
			try
			{
				// Old items are destroyed and both lists emptied before reloading, so indexes
				// start again at 0.
				GameController.This.Prefabs.ClearChildren(parentResources);

				ressources.Clear();
				buttons.Clear();

				ressources = RessourcesGenerationImages_SVC.RechercherTouteLesMotifsLiesAUneForme(e.Ressource.Id);

				foreach (var ressource in ressources)
				{
					if (ressource.IdFormeAssociee == e.Ressource.Id)
					{
						AjoutBoutonRessource(ressource);
					}
				}
				
				buttons[0].Select();

				ChoiceChanged(sender, new ChoiceChangedEventArgs(ressources[0]));
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		#endregion

		/// <summary>
		/// Builds a form thumbnail on a fully transparent canvas of the form image's size. The
		/// form, its first linked pattern if any and its outline if any are added in that order to
		/// the list passed to ConstruireImageAPartirDuneColorMatrix.
		/// </summary>
		private Texture2D ConstruireVignetteForme(RessourceGenerationImage ressource, List<Color> couleurs)
		{
			ressource.GetImage(couleurs);
			List<RessourceGenerationImage> motifs = RessourcesGenerationImages_SVC.RechercherTouteLesMotifsLiesAUneForme(ressource.Id);
			RessourceGenerationImage outline = RessourcesGenerationImages_SVC.RechercherOutlineLieAUneForme(ressource.Id);
			List<ImageToMerge> _images = new List<ImageToMerge>();

			Texture2D image = new Texture2D(ressource.ImageAffichee.width, ressource.ImageAffichee.height);
			Color32 fillColor = new Color32(255, 255, 255, 0);
			Color32[] fillPixels = image.GetPixels32();
			for (int i = 0; i < fillPixels.Length; i++)
			{
				fillPixels[i] = fillColor;
			}
			image.SetPixels32(fillPixels);

			_images.Add(new ImageToMerge(ressource.ImageAffichee, Color.white));

			if (motifs != null && motifs.Count > 0)
			{
				var motif = motifs[0];
				motif.GetImage(couleurs);
				_images.Add(new ImageToMerge(motif.ImageAffichee, Color.white));
			}

			if (outline != null)
			{
				outline.GetImage(couleurs);
				_images.Add(new ImageToMerge(outline.ImageAffichee, Color.white));
			}

			return image.ConstruireImageAPartirDuneColorMatrix(_images);
		}

		/// <summary>
		/// Stores the new colors and redraws each thumbnail in place by index, forms as composites
		/// and other types through GetImage.
		/// </summary>
		public void ModifierCouleurs(int couleur1, int couleur2)
		{
			try
			{
				this.couleur1 = couleur1;
				this.couleur2 = couleur2;

				var listCouleursToApplicate = new List<Color>();
				listCouleursToApplicate.Add(couleur1.GetColorFromARGB32());
				listCouleursToApplicate.Add(couleur2.GetColorFromARGB32());

				for (int i = 0; i < ressources.Count; i++)
				{
					
					if (ressources[i].TypeRessource == 1)
						buttons[i].SetImage(ConstruireVignetteForme(ressources[i], listCouleursToApplicate));
					else
						buttons[i].SetImage(ressources[i].GetImage(listCouleursToApplicate));
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
			}

		}
	}
