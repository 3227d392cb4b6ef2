/*
 * Drives an avatar editor where the player steps through beards, hairstyles, skin colours and hair
 * colours with previous/next buttons and sees the resulting face picture. Awake loads the allowed
 * values from the service layer. Each attribute then keeps a chosen value, a list of allowed
 * values and a label showing the value's 1-based position in that list. Every click, property
 * setter and sex change takes the same path: it updates the chosen value, recomputes that
 * attribute's arrows and label, then calls RafraichirAvatar to fetch and show the new face.
 */
using LibMETIER;
using LibMETIER.Humains;
using LibMEMOIRE;
using LibSVC;
using LibSVC.Humains;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibLOCA;

public class EditorAvatarController : MonoBehaviour
{
    #region Attributs

    #region Composants Unity
    public ExtendedImageController photo;
    public ExtendedButton bouton_previous_barbe;
    public ExtendedButton bouton_next_barbe;
    public ExtendedTextController label_type_barbe;

    public ExtendedButton bouton_previous_type_coiffure;
    public ExtendedButton bouton_next_type_coiffure;
    public ExtendedTextController label_type_coiffure;

    public ExtendedButton bouton_previous_couleur_peau;
    public ExtendedButton bouton_next_couleur_peau;
    public ExtendedTextController label_couleur_peau;

    public ExtendedButton bouton_previous_couleur_cheveux;
    public ExtendedButton bouton_next_couleur_cheveux;
    public ExtendedTextController label_couleur_cheveux;
    #endregion

    #region Variables non SVC
    /// <summary>
    /// Choices are stored as values, not list positions, so every step finds them again with
    /// FindIndex. A value absent from its list gives index -1.
    /// </summary>
    private byte _typeCoiffureChoisie;
    private byte _couleurCheveuxChoisie;
    private byte _typeBarbeChoisie;
    /// <summary>
    /// Stays at its default of 0 until RafraichirLesTypesDeCoiffuresEtDeBarbe receives another
    /// value, so Awake loads the hairstyles for sex 0.
    /// </summary>
    private byte _sexe;

    /// <summary>
    /// Only hairstyles are filtered by sex; beards and both colour lists are loaded once in Awake
    /// and never reloaded.
    /// </summary>
    private List<Coiffure> _coiffuresPossibles;
    private List<byte> _barbesPossibles;
    private List<byte> _couleursDePeauPossibles;
    private List<byte> _couleursCheveuxPossibles;
    #endregion

    #endregion

    #region Propriétés
    /// <summary>
    /// Couleurs de la peau. 0 => White, 20 => Dark
    /// </summary>
    private byte _couleurPeauChoisie = 20;
    #endregion

    #region Méthodes Unity

    /// <summary>
    /// Awake est appelé AVANT Start
    /// </summary>
    void Awake()
    {
        // The lists must be loaded before the label refreshes, since each refresh searches its
        // list. If a service call throws, that list and all later ones stay null, no label is set,
        // and the error is only logged.
        try
        {
            _barbesPossibles = Coiffures_SVC.RechercherToutesLesBarbes();
            _couleursCheveuxPossibles = Coiffures_SVC.RechercherToutesLesCouleursDeCheveux();
            _couleursDePeauPossibles = Couleurs_Peau_SVC.RecherchertToutesLesCouleursDePeau();
            _coiffuresPossibles = Coiffures_SVC.RechercherToutesLesCoiffures(_sexe);
            RafraichirLabelBarbe();
            RafraichirLabelCouleurPeau();
            RafraichirLabelCouleurCheveux();
            // No face is requested here; the first RafraichirAvatar call comes from a click, a
            // setter or a sex change.
            RafraichirLabelTypeCoiffure();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Appelé une seule fois au début
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {

    }



    // Méthode evitant de restreindre ou d'élargir le choix de barbe/coupe de cheveux alors qu'on est déjà en train d'en choisir une
    public void RafraichirLesTypesDeCoiffuresEtDeBarbe(byte sexe)
    {
        try
        {

            // The hairstyle list is reloaded only when the sex really changes, so repeated calls
            // with the same value keep the current hairstyle. On a change the choice resets to the
            // first hairstyle of the new list; an empty list throws here and is logged, and _sexe
            // is left unchanged.
            if (sexe != _sexe)
            {
                _coiffuresPossibles = Coiffures_SVC.RechercherToutesLesCoiffures(sexe);
                _typeCoiffureChoisie = _coiffuresPossibles[0].TypeCoiffure;
                RafraichirLabelTypeCoiffure();

                // Assigned before the switch so that RafraichirLabelBarbe below already sees the
                // new sex.
                _sexe = sexe;
            }

            // Values other than 0 and 1 match no case, so the beard controls keep their current
            // state; the avatar is still refreshed.
            switch (sexe)
            {
                // Both beard arrows are enabled here whatever the current beard's position,
                // without the end-of-list check that RafraichirLabelBarbe applies.
                case 0:
                    // On peut librement changer la coiffure et la barbe
                    bouton_next_barbe.IsEnabled = true;
                    bouton_previous_barbe.IsEnabled = true;
                    label_type_barbe.IsEnabled = true;
                    break;
                case 1:
                    // On ne peut pas changer la barbe
                    _typeBarbeChoisie = (byte)0;
                    RafraichirLabelBarbe();
                    bouton_next_barbe.IsEnabled = false;
                    bouton_previous_barbe.IsEnabled = false;
                    label_type_barbe.IsEnabled = false;
                    break;
            }

            RafraichirAvatar();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    // Méthode permettant de prendre en compte tous les changements apportés à l'avatar (couleur peau, coiffure, barbe...)
    public void RafraichirAvatar()
    {
        try
        {
            // The face is looked up from all current choices at once. The second argument is
            // always 0 and the last always false in this call, and the returned path goes straight
            // to the image.
            photo.SetPath(Humains_SVC.RechercherLaFaceDeLaPersonne(_sexe, 0, _couleurPeauChoisie, _couleurCheveuxChoisie, _typeBarbeChoisie, _typeCoiffureChoisie, false));
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    #region BarbePreferee
    /// <summary>
    /// At the first entry the choice is kept. When the current beard is not in the list, index -1
    /// gives -2, so the choice is also kept. Label and avatar refresh even when nothing changed.
    /// This handler does not check _sexe; only the disabled buttons block beard changes for sex 1.
    /// </summary>
    public void bouton_previous_barbe_Click()
    {
        int indexCourant = _barbesPossibles.FindIndex(u => u == _typeBarbeChoisie);

        int indexSuivant = indexCourant - 1;
        if (indexSuivant >= 0 && indexSuivant < _barbesPossibles.Count)
        {
            _typeBarbeChoisie = _barbesPossibles[indexSuivant];
        }

        RafraichirLabelBarbe();
        RafraichirAvatar();
    }

    /// <summary>
    /// Example: beards [0, 3, 5] with 3 chosen gives index 1, then 2, so 5 is chosen. With 5
    /// chosen, index 3 is out of range and 5 stays. An absent value (-1) leads to position 0, the
    /// first entry.
    /// </summary>
    public void bouton_next_barbe_Click()
    {
        int indexCourant = _barbesPossibles.FindIndex(u => u == _typeBarbeChoisie);

        int indexSuivant = indexCourant + 1;
        if (indexSuivant >= 0 && indexSuivant < _barbesPossibles.Count)
        {
            _typeBarbeChoisie = _barbesPossibles[indexSuivant];
        }

        RafraichirLabelBarbe();
        RafraichirAvatar();
    }

    /// <summary>
    /// Example: 3 chosen in [0, 3, 5] gives index 1, so both arrows are on and #nb becomes 2. An
    /// absent value gives -1: previous is disabled, next is enabled if the list is not empty, and
    /// the label shows 0. For sex 1 both arrows are off whatever the position.
    /// </summary>
    private void RafraichirLabelBarbe()
    {
        try
        {
            int indexCourant = _barbesPossibles.FindIndex(u => u == _typeBarbeChoisie);

            if (indexCourant - 1 < 0 || _sexe == (byte)1)
            {
                bouton_previous_barbe.IsEnabled = false;
            }
            else
            {
                bouton_previous_barbe.IsEnabled = true;
            }

            if (indexCourant + 1 >= _barbesPossibles.Count || _sexe == (byte)1)
            {
                bouton_next_barbe.IsEnabled = false;
            }
            else
            {
                bouton_next_barbe.IsEnabled = true;
            }

            label_type_barbe.Text = Localisation.GetStringFromResources("HUMAIN_BARBE").Replace("#nb", (indexCourant + 1).ToString());
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region CoiffurePreferee
    /// <summary>
    /// Hairstyles are compared by TypeCoiffure, so only that byte is kept as the choice, not the
    /// Coiffure object.
    /// </summary>
    public void bouton_previous_type_coiffure_Click()
    {
        int indexCourant = _coiffuresPossibles.FindIndex(u => u.TypeCoiffure == _typeCoiffureChoisie);

        int indexSuivant = indexCourant - 1;
        if (indexSuivant >= 0 && indexSuivant < _coiffuresPossibles.Count)
        {
            _typeCoiffureChoisie = _coiffuresPossibles[indexSuivant].TypeCoiffure;
        }

        RafraichirLabelTypeCoiffure();
        RafraichirAvatar();
    }

    public void bouton_next_type_coiffure_Click()
    {
        int indexCourant = _coiffuresPossibles.FindIndex(u => u.TypeCoiffure == _typeCoiffureChoisie);

        int indexSuivant = indexCourant + 1;
        if (indexSuivant >= 0 && indexSuivant < _coiffuresPossibles.Count)
        {
            _typeCoiffureChoisie = _coiffuresPossibles[indexSuivant].TypeCoiffure;
        }

        RafraichirLabelTypeCoiffure();
        RafraichirAvatar();
    }

    /// <summary>
    /// Same rules as the beard refresh but with no sex lock, so these arrows depend only on the
    /// position in the list for the current sex.
    /// </summary>
    private void RafraichirLabelTypeCoiffure()
    {
        try
        {
            int indexCourant = _coiffuresPossibles.FindIndex(u => u.TypeCoiffure == _typeCoiffureChoisie);

            if (indexCourant - 1 < 0)
            {
                bouton_previous_type_coiffure.IsEnabled = false;
            }
            else
            {
                bouton_previous_type_coiffure.IsEnabled = true;
            }

            if (indexCourant + 1 >= _coiffuresPossibles.Count)
            {
                bouton_next_type_coiffure.IsEnabled = false;
            }
            else
            {
                bouton_next_type_coiffure.IsEnabled = true;
            }

            label_type_coiffure.Text = Localisation.GetStringFromResources("HUMAIN_COIFFURE").Replace("#nb", (indexCourant + 1).ToString());
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region CouleurPeau
    /// <summary>
    /// If the starting value 20 is not in the loaded list, the first click on next selects the
    /// first entry and previous does nothing.
    /// </summary>
    public void bouton_previous_couleur_peau_Click()
    {
        int indexCourant = _couleursDePeauPossibles.FindIndex(u => u == _couleurPeauChoisie);

        int indexSuivant = indexCourant - 1;
        if (indexSuivant >= 0 && indexSuivant < _couleursDePeauPossibles.Count)
        {
            _couleurPeauChoisie = _couleursDePeauPossibles[indexSuivant];
        }

        RafraichirLabelCouleurPeau();
        RafraichirAvatar();
    }

    public void bouton_next_couleur_peau_Click()
    {
        int indexCourant = _couleursDePeauPossibles.FindIndex(u => u == _couleurPeauChoisie);

        int indexSuivant = indexCourant + 1;
        if (indexSuivant >= 0 && indexSuivant < _couleursDePeauPossibles.Count)
        {
            _couleurPeauChoisie = _couleursDePeauPossibles[indexSuivant];
        }

        RafraichirLabelCouleurPeau();
        RafraichirAvatar();
    }

    private void RafraichirLabelCouleurPeau()
    {
        try
        {
            int indexCourant = _couleursDePeauPossibles.FindIndex(u => u == _couleurPeauChoisie);

            if (indexCourant - 1 < 0)
            {
                bouton_previous_couleur_peau.IsEnabled = false;
            }
            else
            {
                bouton_previous_couleur_peau.IsEnabled = true;
            }

            if (indexCourant + 1 >= _couleursDePeauPossibles.Count)
            {
                bouton_next_couleur_peau.IsEnabled = false;
            }
            else
            {
                bouton_next_couleur_peau.IsEnabled = true;
            }

            label_couleur_peau.Text = Localisation.GetStringFromResources("HUMAIN_COULEUR_PEAU").Replace("#nb", (indexCourant + 1).ToString());
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region CouleurCheveux
    public void bouton_previous_couleur_cheveux_Click()
    {
        int indexCourant = _couleursCheveuxPossibles.FindIndex(u => u == _couleurCheveuxChoisie);

        int indexSuivant = indexCourant - 1;
        if (indexSuivant >= 0 && indexSuivant < _couleursCheveuxPossibles.Count)
        {
            _couleurCheveuxChoisie = _couleursCheveuxPossibles[indexSuivant];
        }

        RafraichirLabelCouleurCheveux();
        RafraichirAvatar();
    }

    public void bouton_next_couleur_cheveux_Click()
    {
        int indexCourant = _couleursCheveuxPossibles.FindIndex(u => u == _couleurCheveuxChoisie);

        int indexSuivant = indexCourant + 1;
        if (indexSuivant >= 0 && indexSuivant < _couleursCheveuxPossibles.Count)
        {
            _couleurCheveuxChoisie = _couleursCheveuxPossibles[indexSuivant];
        }

        RafraichirLabelCouleurCheveux();
        RafraichirAvatar();
    }

    private void RafraichirLabelCouleurCheveux()
    {
        try
        {
            int indexCourant = _couleursCheveuxPossibles.FindIndex(u => u == _couleurCheveuxChoisie);

            if (indexCourant - 1 < 0)
            {
                bouton_previous_couleur_cheveux.IsEnabled = false;
            }
            else
            {
                bouton_previous_couleur_cheveux.IsEnabled = true;
            }

            if (indexCourant + 1 >= _couleursCheveuxPossibles.Count)
            {
                bouton_next_couleur_cheveux.IsEnabled = false;
            }
            else
            {
                bouton_next_couleur_cheveux.IsEnabled = true;
            }

            label_couleur_cheveux.Text = Localisation.GetStringFromResources("HUMAIN_COULEUR_CHEVEUX").Replace("#nb", (indexCourant + 1).ToString());
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    } 
    #endregion

    #region Propriétés
    /// <summary>
    /// The setters accept any byte without checking it against the allowed list, then refresh the
    /// label and avatar. A value outside the list shows position 0 and leaves only the next arrow
    /// usable.
    /// </summary>
    public byte TypeCoiffureChoisie
    {
        get
        {
            return _typeCoiffureChoisie;
        }
        set
        {
            _typeCoiffureChoisie = value;
            RafraichirLabelTypeCoiffure();
            RafraichirAvatar();
        }
    }

    public byte CouleurCheveuxChoisie
    {
        get
        {
            return _couleurCheveuxChoisie;
        }
        set
        {
            _couleurCheveuxChoisie = value;
            RafraichirLabelCouleurCheveux();
            RafraichirAvatar();
        }
    }

    public byte CouleurPeauChoisie
    {
        get
        {
            return _couleurPeauChoisie;
        }
        set
        {
            _couleurPeauChoisie = value;
            RafraichirLabelCouleurPeau();
            RafraichirAvatar();
        }
    }

    /// <summary>
    /// This setter does not read _sexe, so any beard value is applied for either sex.
    /// </summary>
    public byte TypeBarbeChoisie
    {
        get
        {
            return _typeBarbeChoisie;
        }
        set
        {
            _typeBarbeChoisie = value;
            RafraichirLabelBarbe();
            RafraichirAvatar();
        }
    }
    #endregion

}
