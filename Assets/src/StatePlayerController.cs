/*
 * Drives an injury icon with a localized tooltip for a player, taken either from a general Joueur
 * or from a JoueurMatchJoue of a played match. The two properties exclude each other: assigning a
 * non-null value to one clears the other's backing field, and both setters then call Remplir.
 * Remplir fills the icon from the Joueur or hands the match player to RemplirMatchs. When the
 * player is not injured the icon is hidden; otherwise it is shown at 25 by 20 with an image chosen
 * from the injury value. Errors while filling are logged rather than thrown.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using UnityEngine;

public class StatePlayerController : MonoBehaviour
{
    public ExtendedImageController image_blessure;

    public Joueur _objetJoueur;
    public Joueur ObjetJoueur
    {
        get { return _objetJoueur; }
        set
        {
            _objetJoueur = value;
            // Assigning null leaves any match player in place, so Remplir then shows that one
            // instead.
            if (value != null)
            {
                _objetJoueurMatch = null;
            }
            this.Remplir();
        }
    }

    public JoueurMatchJoue _objetJoueurMatch;
    public JoueurMatchJoue ObjetJoueurMatch
    {
        get { return _objetJoueurMatch; }
        set
        {
            _objetJoueurMatch = value;
            if (value != null)
            {
                _objetJoueur = null;
            }
            this.Remplir();
        }
    }

    /// <summary>
    /// Holds the last tooltip text built by Remplir. RemplirMatchs uses a local of the same name
    /// and leaves this field unchanged.
    /// </summary>
    public string texte;

    void Awake()
    {
        // The icon stays hidden until Remplir finds an injury.
        this.image_blessure.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Remplir()
    {
        try
        {
            // With neither player set nothing is changed, so the icon keeps whatever state it had
            // before.
            if (this.ObjetJoueur != null)
            {
                Joueur joueur = this.ObjetJoueur;

                if (joueur.Blesse == 0)
                {
                    this.image_blessure.gameObject.SetActive(false);
                    this.image_blessure.Tooltip = null;
                    this.image_blessure.SetPathNull();
                }
                else
                {
                    this.image_blessure.WantedHeight = 20;
                    this.image_blessure.WantedWidth = 25f;
                    this.image_blessure.SetPath(Blessures_SVC.RechercherBlessureImage(joueur.Blesse));
                    this.image_blessure.gameObject.SetActive(true);

                    // The sex string is appended to each resource key to pick the gendered variant
                    // of the message.
                    string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                    texte = string.Empty;
                    // Only minor and serious injuries get a base message; any other non-zero value
                    // starts from an empty text.
                    switch (joueur.Blesse)
                    {
                        case (byte)JoueurEtatAutres.BlessureMineure:
                            texte = Localisation.GetStringFromResources("JOUEUR_ETAT_BLESSURE_LEGERE" + sexe);
                            break;
                        case (byte)JoueurEtatAutres.BlessureGrave:
                            texte = Localisation.GetStringFromResources("JOUEUR_ETAT_BLESSURE_IMPORTANTE" + sexe);
                            break;
                    }
                    LibMETIER.Joueurs.Blessures.BlessureHistorique blessureHistorique = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);

                    // Without a recorded last injury the base message is dropped, though the
                    // return sentence below can still be appended; otherwise "#b1" is replaced
                    // with the injury's name.
                    if (blessureHistorique == null || blessureHistorique.BlessureObjet == null)
                    {
                        texte = string.Empty;
                    }
                    else
                    {
                        texte = texte.Replace("#b1", blessureHistorique.BlessureObjet.NomBlessure);
                    }
                    int nb = Blessures_SVC.RechercherDureeRestanteBlessure(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle);

                    // A remaining duration of 3, for example, appends the plural message with
                    // "#nb" replaced by "3". Exactly 1 uses the singular message, and 0 or less
                    // appends nothing.
                    if (nb > 1)
                    {
                        texte +=Localisation.GetStringFromResources("JOUEUR_ETAT_BLESSURE_RETOUR" + sexe).Replace("#nb", nb.ToString()); ;
                    }
                    else if (nb == 1)
                    {
                        texte +=Localisation.GetStringFromResources("JOUEUR_ETAT_BLESSURE_RETOUR_SINGULIER" + sexe);
                    }

                    // An empty text clears the tooltip rather than setting an empty one.
                    if (texte.Length > 0)
                    {
                        this.image_blessure.Tooltip = texte;
                    }
                    else
                    {
                        this.image_blessure.Tooltip = null;
                    }
                }
            }
            else if (this.ObjetJoueurMatch != null)
            {
                this.RemplirMatchs(this.ObjetJoueurMatch);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void RemplirMatchs(JoueurMatchJoue joueur)
    {
        try
        {
            // Unlike Remplir, the text here ignores injury history and remaining duration. It is
            // built after the show/hide step for every value, including zero.
            if (joueur.Blesse == 0)
            {
                this.image_blessure.gameObject.SetActive(false);
                this.image_blessure.SetPathNull();
                this.image_blessure.Tooltip = null;
            }
            else
            {
                this.image_blessure.WantedHeight = 20;
                this.image_blessure.WantedWidth = 25f;
                this.image_blessure.SetPath(Blessures_SVC.RechercherBlessureImage(joueur.Blesse));
                this.image_blessure.gameObject.SetActive(true);
            }
            // The sex is read through joueur.ObjetJoueur, so the match player must carry its
            // Joueur.
            string sexe = Design_SVC.RechercherStringSexe(joueur.ObjetJoueur.EtatCivil.Sexe);
            string texte = string.Empty;
            switch (joueur.Blesse)
            {
                case (byte)JoueurEtatAutres.BlessureMineure:
                    texte = Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE" + sexe);
                    break;
                case (byte)JoueurEtatAutres.BlessureGrave:
                    texte = Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE_IMPORTANT" + sexe);
                    break;
            }
            if (texte.Length > 0)
            {
                this.image_blessure.Tooltip = texte;
            }
            else
            {
                this.image_blessure.Tooltip = null;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void SetwantedSize(float wantedWidth, float wantedHeight, bool refresh = true)
    {
        // Nothing happens when the image reference is unset. A later Remplir on an injured player
        // sets the size back to 25 by 20.
        if (this.image_blessure != null)
        {
            this.image_blessure.WantedHeight = wantedHeight;
            this.image_blessure.WantedWidth = wantedWidth;
            this.image_blessure.RefreshSize();
        }
    }
    public float GetWidth()
    {
        // sizeDelta is the size beyond the distance between the anchors, so it equals the
        // on-screen width and height only when the anchors coincide.
        return (this.image_blessure.gameObject.transform as RectTransform).sizeDelta.x;
    }
    public float GetHeight()
    {
        return (this.image_blessure.gameObject.transform as RectTransform).sizeDelta.y;
    }
}
