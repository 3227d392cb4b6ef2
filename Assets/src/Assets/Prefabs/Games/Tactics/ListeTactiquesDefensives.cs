using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Prefabs.Games.Tactics
{
    /// <summary>
    /// Liste tactiques défensives pour chaque joueurs.
    /// </summary>
    /// 
    public class ListeTactiquesDefensives
    {
        #region Proprietés virtuelles

        /// <summary>
        /// Objet des joueurs
        /// </summary>
        public virtual Joueur ObjetJoueur
        {
            // These base defaults (no player, empty position, pressing 75, on court, index 0,
            // setters that do nothing) stand for a row with no player in a match behind it.
            get { return null; }
        }

        /// <summary>
        /// Postes des joueurs
        /// </summary>
        public virtual string Poste
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Valeurs du pressing
        /// </summary>
        public virtual double PressingValue
        {
            // A default of 75 sits inside the 0 to 100 slider range. Writes to the base class are
            // dropped.
            get { return 75d; }
            set { ;}
        }

        /// <summary>
        /// Savoir si est actuellement sur le terrain.
        /// </summary>
        public virtual bool IsActuellementSurLeTerrain
        {
            get { return true; }
        }

        /// <summary>
        /// Postes des defenseurs
        /// </summary>
        public virtual int DefenseurPosteIndex
        {
            get { return 0; }
            set { ;}
        }
        #endregion
    }

    /// <summary>
    ///  Classe réference à un joueur de match en jeu
    /// </summary>
    public class ListeTactiquesDefensivesEnMatch : ListeTactiquesDefensives
    {
        /// <summary>
        /// Initialisation du joueur du match
        /// </summary>
        private JoueurMatchJoue _joueurMatch;

        /// <summary>
        /// Création des tactiques défensives des joueurs du match
        /// </summary>
        /// <param name="joueurMatch"></param>
        public ListeTactiquesDefensivesEnMatch(JoueurMatchJoue joueurMatch)
            : base()
        {
            // The wrapper keeps a reference, so each setter below changes the live match player at
            // once and not a copy.
            _joueurMatch = joueurMatch;
        }

        #region proppriétés
        /// <summary>
        /// Objet des joueurs
        /// </summary>
        public override Joueur ObjetJoueur
        {
            get
            {
                return _joueurMatch.ObjetJoueur;
            }
        }

        /// <summary>
        /// Postes des joueurs
        /// </summary>
        public override string Poste
        {
            get
            {
                return _joueurMatch.Poste;
            }
        }

        /// <summary>
        /// Valeurs du pressing
        /// </summary>
        public override double PressingValue
        {
            get
            {
                return _joueurMatch.PressingValue;
            }
            set
            {
                _joueurMatch.PressingValue = value;
            }
        }

        /// <summary>
        /// On savoir s il est actuellement sur le terrain.
        /// </summary>
        public override bool IsActuellementSurLeTerrain
        {
            get
            {
                return _joueurMatch.IsActuellementSurLeTerrain;
            }
        }

        /// <summary>
        /// Postes des défenseurs
        /// </summary>
        public override int DefenseurPosteIndex
        {
            get
            {
                return _joueurMatch.DefenseurPosteIndex;
            }
            set
            {
                _joueurMatch.DefenseurPosteIndex = value;
            }
        }
        #endregion proppriétés

        #region méthodes
        /// <summary>
        /// Liste des postes du joueur d'une combobox
        /// </summary>
        /// <returns>retourner une liste de deroulant possible</returns>
        internal List<ComboBox.OptionData> ListePostes()
        {
            // The list is returned even on failure, possibly partly filled, so the row combobox
            // never receives null.
            List<ComboBox.OptionData> list = new List<ComboBox.OptionData>();
            try
            {
                string[] listPostes =
                {
                    LibLOCA.Localisation.GetStringFromResources("POSTE_1"),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_2"),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_3"),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_4"),
                    LibLOCA.Localisation.GetStringFromResources("POSTE_5")
                };

                for (int i = 0; i < listPostes.Length; i++)
                {
                    // Each option is tagged with this wrapper for defenseurChanged. An index
                    // outside 0 to 4 leaves no option selected.
                    list.Add(new ComboBox.OptionData(listPostes[i], null, this, null, null) { isSelected = i == DefenseurPosteIndex });
                }
            }
            catch (Exception)
            {
                return list;
            }

            return list;
        }

        #endregion méthodes
    }
}
