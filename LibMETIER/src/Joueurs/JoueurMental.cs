/*
 * Holds a player's mental profile: byte-valued behaviour, loyalty and interest scores, plus
 * float-valued traits such as work rate, confidence and diplomacy. The reader constructor copies
 * each column of the current row straight into its field with no range check, and logs and
 * swallows any conversion failure. The parameterless constructor instead sets fixed defaults and
 * leaves the float traits at zero. The interest list is never filled here: it starts empty after a
 * successful read and is otherwise populated only through ListeInterets.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
namespace LibMETIER.Joueurs
{
    public class JoueurMental
    {
        /// <summary>
        /// En base de donnée -> joueur_id
        /// </summary>
        int _joueur_id;
        /// <summary>
        /// Caractère comportement -> Top comportement
        /// </summary>
        byte _caractere_comportement;
        /// <summary>
        /// Joueur travailleur
        /// </summary>
        float _travail;
        /// <summary>
        /// Joueur avec facilité à comprendre
        /// </summary>
        float _comprehension;
        /// <summary>
        /// Joueur sûr de lui
        /// </summary>
        float _confiance;
        /// <summary>
        /// Joueur sociable
        /// </summary>
        float _sociabilite;
        /// <summary>
        /// Besoin en social -> de solitaire à très social
        /// </summary>
        float _besoin_sociabilite;
        /// <summary>
        /// Joueur patient
        /// </summary>
        float _patience;
        /// <summary>
        /// Diplomatie -> influence toute la mécanique de vente du joueur. Dictera la capacité à magouiller certains trucs avec les clubs !
        /// </summary>
        float _diplomatie;
        /// <summary>
        /// Loyauté
        /// </summary>
        byte _loyaute;
        /// <summary>
        /// Attrait pour l'argent -> Des indécis au gros sous !
        /// </summary>
        byte _interetPourArgent;
        /// <summary>
        /// Est ce que le joueur se fait remarquer pour tenir des propos médiatiques ?
        /// </summary>
        byte _interetPourRenommeeEquipe;
        /// <summary>
        /// Est ce que le joueur est passionné par sa ville ?
        /// </summary>
        byte _interetPourVille;

        /// <summary>
        /// Stays null after the parameterless constructor and after a failed read, so in those
        /// cases it must be assigned through ListeInterets before use.
        /// </summary>
        List<JoueurInteret> _listeInterets;

        /// <summary>
        /// Expects a row with joueur_id, the byte columns caractere_comportement, loyaute and the
        /// three interet_ columns, and seven float columns prefixed mental_. Fields are filled in
        /// order, so a failure leaves every later field at its default.
        /// </summary>
        public JoueurMental(SQLiteDataReader r)
        {
            try
            {
                _joueur_id = Convert.ToInt32(r["joueur_id"]);
                // Convert.ToByte throws an OverflowException for a stored value outside 0..255,
                // which lands in the catch below.
                _caractere_comportement = Convert.ToByte(r["caractere_comportement"]);
                _loyaute = Convert.ToByte(r["loyaute"]);
                _interetPourArgent = Convert.ToByte(r["interet_argent"]);
                _interetPourRenommeeEquipe = Convert.ToByte(r["interet_renommee_equipe"]);
                _interetPourVille = Convert.ToByte(r["interet_ville"]);

                // Float traits are taken exactly as stored; nothing here bounds them.
                _travail = Convert.ToSingle(r["mental_travail"]);
                _comprehension = Convert.ToSingle(r["mental_comprehension"]);
                _confiance = Convert.ToSingle(r["mental_confiance"]);
                _sociabilite = Convert.ToSingle(r["mental_sociabilite"]);
                _besoin_sociabilite = Convert.ToSingle(r["mental_besoin_social"]);
                _patience = Convert.ToSingle(r["mental_patience"]);
                _diplomatie = Convert.ToSingle(r["mental_diplomatie"]);

                // Created only once every column above has converted without error.
                _listeInterets = new List<JoueurInteret>();
            }
            catch (Exception e)
            {
                // Logs with class and method name and does not rethrow, so the caller receives a
                // partly filled object instead of an exception.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets the three interest scores to 255 while behaviour and loyalty start at 0; the float
        /// traits keep their zero default and no interest list is created.
        /// </summary>
        public JoueurMental()
        {
            IdJoueur = 0;
            _caractere_comportement = 0;
            _loyaute = 0;
            _interetPourArgent = 255;
            _interetPourRenommeeEquipe = 255;
            _interetPourVille = 255;
        }

        public int IdJoueur
        {
            get
            {
                return _joueur_id;
            }

            set
            {
                _joueur_id = value;
            }
        }

        /// <summary>
        /// Comportement du joueur
        /// </summary>
        public byte Caractere_comportement
        {
            get
            {
                return _caractere_comportement;
            }

            set
            {
                _caractere_comportement = value;
            }
        }

        public byte Loyaute
        {
            get
            {
                return _loyaute;
            }

            set
            {
                _loyaute = value;
            }
        }

        /// <summary>
        /// The setter replaces the list reference outright; nothing else in this class adds to or
        /// reads the list.
        /// </summary>
        public List<JoueurInteret> ListeInterets
        {
            get
            {
                return _listeInterets;
            }

            set
            {
                _listeInterets = value;
            }
        }

        /// <summary>
        /// Raw byte from interet_renommee_equipe, or 255 after the parameterless constructor.
        /// </summary>
        public byte InteretPourRenommeeEquipe
        {
            get
            {
                return _interetPourRenommeeEquipe;
            }

            set
            {
                _interetPourRenommeeEquipe = value;
            }
        }

        public byte InteretPourArgent
        {
            get
            {
                return _interetPourArgent;
            }

            set
            {
                _interetPourArgent = value;
            }
        }

        public byte InteretPourVille
        {
            get
            {
                return _interetPourVille;
            }

            set
            {
                _interetPourVille = value;
            }
        }

        /// <summary>
        /// Copied unchanged from mental_travail; the setter accepts any float value.
        /// </summary>
        public float Travail
        {
            get
            {
                return _travail;
            }

            set
            {
                _travail = value;
            }
        }

        public float Comprehension
        {
            get
            {
                return _comprehension;
            }

            set
            {
                _comprehension = value;
            }
        }

        public float Confiance
        {
            get
            {
                return _confiance;
            }

            set
            {
                _confiance = value;
            }
        }

        public float Sociabilite
        {
            get
            {
                return _sociabilite;
            }

            set
            {
                _sociabilite = value;
            }
        }

        public float BesoinSociabilite
        {
            get
            {
                return _besoin_sociabilite;
            }

            set
            {
                _besoin_sociabilite = value;
            }
        }

        public float Patience
        {
            get
            {
                return _patience;
            }

            set
            {
                _patience = value;
            }
        }

        public float Diplomatie
        {
            get
            {
                return _diplomatie;
            }

            set
            {
                _diplomatie = value;
            }
        }
    }
}
