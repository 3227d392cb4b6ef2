using LibCONSTANTES.Messageries;
using LibMETIER.Messagerie;
using System;
using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Format d'un message pour les mails affichés à gauche de la boite email
/// </summary>
public class ListMessage : INotifyPropertyChanged
{
    /// <summary>
    /// Raised only by the Lu setter, and only with the name "Lu". Bindings on IsBold or
    /// imgsourceNewEmail have to refresh when Lu changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    private string _auteurMessage;
    private string _titreMessage;
    private string _texteMessage;
    private DateTime _dateMessage;
    private Boolean _lu;
    private int _id;
    private int _type;
    private bool _isBold;
    //L'image de la priorité, null si le mail a été lu ou si c'est une priorité 3
    private Sprite _imgsourceNewEmail;
    //Email en question
    private MessageEmail _messageEmailObjet;

    #region PUBLIC

    /// <summary>
    /// me must not be null, because its type and interaction state decide the bold state and the
    /// icon.
    /// </summary>
    public ListMessage(string aAuteur, string aTitre, string aTexte, DateTime aDate, Boolean alu, int aId, int aType, MessageEmail me)
    {
        _id = aId;
        _messageEmailObjet = me;
        _auteurMessage = aAuteur;
        _titreMessage = aTitre;
        _texteMessage = aTexte;
        _dateMessage = aDate;
        _lu = alu;
        // A read email shows plain with no icon, except a priority 2 email, which stays bold with
        // its icon until InteractionEffectuee is true, even after it is read.
        _type = aType;
        //Récupère la priorité du mail
        byte priorite = Messagerie_CONSTANTES.RechercherPrioriteParType(me.TypeEmail);
        //Si le messsage a été lu, on passe en italique, l'image de priorité disparaît (mais reste pour les mails non lus)
        if (alu && (priorite != Messagerie_CONSTANTES.PRIORITE_MESSAGE_2 || (priorite == Messagerie_CONSTANTES.PRIORITE_MESSAGE_2 && me.InteractionEffectuee)))
        {
            _isBold = false;
            _imgsourceNewEmail = null;
        }
        else
        {
            //Dans tous les autres cas, passage en gras
            _isBold = true;
            // Priorities other than 0, 1 and 2 set no icon, so such emails are bold with a null
            // image.
            switch (priorite)
            {
                case Messagerie_CONSTANTES.PRIORITE_MESSAGE_0:
                    _imgsourceNewEmail = GameController.This.Sprites.MailPriority_0;
                    break;
                case Messagerie_CONSTANTES.PRIORITE_MESSAGE_1:
                    _imgsourceNewEmail = GameController.This.Sprites.MailPriority_1;
                    break;
                case Messagerie_CONSTANTES.PRIORITE_MESSAGE_2:
                    _imgsourceNewEmail = GameController.This.Sprites.MailPriority_2;
                    break;
            }
        }
    }

    #region GETTEUR ET SETTEUR

    /// <summary>
    /// L'email en question
    /// </summary>
    public MessageEmail MessageEmailObjet
    {
        get
        {
            return _messageEmailObjet;
        }

        set
        {
            _messageEmailObjet = value;
        }
    }
    /// <summary>
    /// source image du mail si non lu
    /// </summary>
    public Sprite imgsourceNewEmail
    {
        get { return _imgsourceNewEmail; }
        set { _imgsourceNewEmail = value; }
    }
    public String Auteur
    {
        get { return _auteurMessage; }
        set { _auteurMessage = value; }
    }
    public String Titre
    {
        get { return _titreMessage; }
        set { _titreMessage = value; }
    }
    public String Texte
    {
        get { return _texteMessage; }
        set { _texteMessage = value; }
    }
    public DateTime Date
    {
        get { return _dateMessage; }
        set { _dateMessage = value; }
    }
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }
    public Boolean Lu
    {
        get { return _lu; }
        set
        {
            // The email object must be set before Lu is assigned, because its type is read again
            // here.
            _lu = value;
            // The display state is worked out again with the same rule as the constructor, so
            // setting Lu to the same value still refreshes it.
            byte priorite = Messagerie_CONSTANTES.RechercherPrioriteParType(_messageEmailObjet.TypeEmail);
            //si lu, image on en vide pour le mettre en italique
            if (_lu && (priorite != Messagerie_CONSTANTES.PRIORITE_MESSAGE_2 || (priorite == Messagerie_CONSTANTES.PRIORITE_MESSAGE_2 && _messageEmailObjet.InteractionEffectuee)))
            {
                _isBold = false;
                // This goes through the property. The else branch writes the field directly, with
                // the same effect.
                imgsourceNewEmail = null;
            }
            else
            {
                //Dans tous les autres cas, passage en gras
                _isBold = true;

                //et on reset l'image pour le mettre en gras
                switch (priorite)
                {
                    // For other priorities the switch leaves the previous icon in place rather
                    // than clearing it.
                    case Messagerie_CONSTANTES.PRIORITE_MESSAGE_0:
                        _imgsourceNewEmail = GameController.This.Sprites.MailPriority_0;
                        break;
                    case Messagerie_CONSTANTES.PRIORITE_MESSAGE_1:
                        _imgsourceNewEmail = GameController.This.Sprites.MailPriority_1;
                        break;
                    case Messagerie_CONSTANTES.PRIORITE_MESSAGE_2:
                        _imgsourceNewEmail = GameController.This.Sprites.MailPriority_2;
                        break;
                }
            }
            //On averti que la variable a changé pour le binding à jour
            if (PropertyChanged == null)
                return;
            // The PropertyChanged check above the call avoids a NullReferenceException when
            // nothing is bound.
            PropertyChanged(this, new PropertyChangedEventArgs("Lu"));
        }
    }
    /// <summary>
    /// Type de message, voir Messagerie_CONSTANTES
    /// </summary>
    public int Type
    {
        get { return _type; }
        set { _type = value; }
    }
    /// <summary>
    /// Caractère du mail affiché en gras dans la liste
    /// </summary>
    public bool IsBold
    {
        get { return _isBold; }
        set { _isBold = value; }
    }
    public String TooltipSuppression
    {
        get
        {
            // Looked up again on every read, so the text follows the current language.
            return LibLOCA.Localisation.GetStringFromResources("MESSAGERIE_SUPPRIMER");
        }
    }
    public bool PeutOnSupprimerCeMessage
    {
        get
        {
            // The is check also matches subclasses of MessageEmailBloquant, so every blocking type
            // counts as non-deletable.
            return _messageEmailObjet is MessageEmailBloquant ? false : true;
        }
    }
    #endregion
    #endregion
}
