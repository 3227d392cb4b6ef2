/*
 * Represents a trade between two or three teams (Idt1 to Idt3, with 0 for an unused slot), each
 * with its own acceptance byte, plus a date, a state byte and a need id. The exchanged items live
 * in ListeJoueurs as TradeJoueur_NBA entries. AjouterJoueur and AjouterDraft add them, and
 * IsJoueurPresent and IsPickPresent search them. SupprimerEquipe removes a team slot together with
 * every item that team sends or receives, moving the third team into the second slot. The list
 * exists after the value and parameterless constructors, but the SQLite constructor leaves it
 * null, so ListeJoueurs must be assigned before the list methods are used.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Xml.Serialization;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.NBA
{
    /// <summary>
    /// Trade joué durant la saison
    /// </summary>
    public class Trade_NBA
    {
        #region Accesseurs
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private int _idBesoin;
        public int IdBesoin
        {
            get { return _idBesoin; }
            set { _idBesoin = value; }
        }


        private int idt1;

        public int Idt1
        {
            get { return idt1; }
            set { idt1 = value; }
        }
        private int idt2;

        public int Idt2
        {
            get { return idt2; }
            set { idt2 = value; }
        }
        private int idt3;

        public int Idt3
        {
            get { return idt3; }
            set { idt3 = value; }
        }
        private byte accepte_idt1;

        public byte Accepte_idt1
        {
            get { return accepte_idt1; }
            set { accepte_idt1 = value; }
        }
        private byte accepte_idt2;

        public byte Accepte_idt2
        {
            get { return accepte_idt2; }
            set { accepte_idt2 = value; }
        }
        private byte accepte_idt3;

        public byte Accepte_idt3
        {
            get { return accepte_idt3; }
            set { accepte_idt3 = value; }
        }

        private DateTime date;

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        private byte etat;

        public byte Etat
        {
            get { return etat; }
            set { etat = value; }
        }

        private List<TradeJoueur_NBA> listeJoueurs;

        public List<TradeJoueur_NBA> ListeJoueurs
        {
            get { return listeJoueurs; }
            set { listeJoueurs = value; }
        }

        /// <summary>
        /// Public field that is false by default; nothing in this class sets or reads it.
        /// </summary>
        public bool isTradeValide = false;
        #endregion

        #region Constructeur(s)
        /// <summary>
        /// Constructeur se basant sur le résultat d'une requête sqlite
        /// </summary>
        /// <param name="r">résultat de la recherche</param>
        public Trade_NBA(SQLiteDataReader r)
        {
            // ListeJoueurs is not created here. The Id read from the row is what later
            // AjouterJoueur and AjouterDraft calls copy into IdTrade. If a column fails, the error
            // is logged and that field and the later ones stay at 0.
            try
            {
                id = Convert.ToInt32(r["id"]);
                idt1 = Convert.ToInt32(r["idt1"]);
                idt2 = Convert.ToInt32(r["idt2"]);
                idt3 = Convert.ToInt32(r["idt3"]);
                accepte_idt1 = Convert.ToByte(r["accepte_idt1"]);
                accepte_idt2 = Convert.ToByte(r["accepte_idt2"]);
                accepte_idt3 = Convert.ToByte(r["accepte_idt3"]);
                date = Convert.ToDateTime(r["date"]);
                etat = Convert.ToByte(r["etat"]);
                _idBesoin = Convert.ToInt32(r["id_besoin"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Id stays 0 until the trade is stored, so items added before then carry IdTrade 0.
        /// </summary>
        public Trade_NBA(int _idt1, int _idt2, int _idt3, byte _accepte_idt1,
                byte _accepte_idt2, byte _accepte_idt3, DateTime _date, byte _etat, int id_besoin)
        {
            id = 0;
            idt1 = _idt1;
            idt2 = _idt2;
            idt3 = _idt3;
            listeJoueurs = new List<TradeJoueur_NBA>();
            accepte_idt1 = _accepte_idt1;
            accepte_idt2 = _accepte_idt2;
            accepte_idt3 = _accepte_idt3;
            date = _date;
            etat = _etat;
            _idBesoin = id_besoin;
        }
        public Trade_NBA()
        {
            ListeJoueurs = new List<TradeJoueur_NBA>();
            Etat = 0;
            _idBesoin = 0;
        }
        #endregion

        #region Autres méthodes


        /// <summary>
        /// Index 0, 1 and 2 target Idt1, Idt2 and Idt3, and any other index changes nothing and
        /// raises no error.
        /// </summary>
        public void UpdateEquipeFromIndex(int _index, EquipeClub _me)
        {

            switch (_index)
            {
                case 0:
                    idt1 = _me.IdEquipe;
                    break;
                case 1:
                    idt2 = _me.IdEquipe;
                    break;
                case 2:
                    idt3 = _me.IdEquipe;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Index 2 removes Idt3, and index 1 removes Idt2 and moves Idt3 into its slot. For
        /// example, with teams 10, 20 and 30 and index 1, every item sent or received by team 20 is
        /// dropped, then Idt2 becomes 30 and Idt3 becomes 0. With index 2, the items of team 30 are
        /// dropped and Idt3 becomes 0.
        /// </summary>
        public void SupprimerEquipe(int index)
        {
            try
            {
                // Idt2 est le plus grand indice si Idt3 est à zéro
                int id = Idt2;

                if (index == 2)
                {
                    // si Idt3 est celle à supprimer, on prend son id
                    id = idt3;
                }

                for (int i = 0; i < listeJoueurs.Count; i++)
                {
                    // si le trade joueur concerne la même équipe, on le supprime
                    if (listeJoueurs[i].IdtEmet == id || listeJoueurs[i].IdtRecep == id)
                    {
                        // Stepping i back after RemoveAt makes the loop re-examine the item that
                        // shifted into position i, so two adjacent matches are both removed.
                        listeJoueurs.RemoveAt(i); i--;
                    }
                }

                if (index == 1)
                {
                    idt2 = 0;

                    // Only a third team in use (id above 0) is moved down, so the used slots stay
                    // packed with no gap at Idt2.
                    if (idt3>0)
                    {
                        idt2 = idt3;
                        idt3 = 0;
                    }
                }
                else
                    if (index == 2)
                    {
                        idt3 = 0;
                    }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        //methode d'ajout d'éléments
        public void AjouterJoueur(int id_joueur, int _idt_emet, int _idt_recep)
        {
            try
            {
                // Draft id 0 marks a player item, and the trade's current id becomes its IdTrade.
                // A null list throws here and is only logged.
                TradeJoueur_NBA tj = new TradeJoueur_NBA(id, id_joueur, 0, _idt_emet, _idt_recep);
                listeJoueurs.Add(tj);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        //methode d'ajout d'éléments
        public void AjouterDraft(int id_draft, int _idt_emet, int _idt_recep)
        {
            try
            {
                // Player id 0 marks a pick item, mirroring AjouterJoueur.
                TradeJoueur_NBA tj = new TradeJoueur_NBA(id, 0, id_draft, _idt_emet, _idt_recep);
                listeJoueurs.Add(tj);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Entries with IdDraft 0 are player items and are skipped, so a pick whose id is 0 is
        /// never reported as present. There is no try block here, so a null list throws to the
        /// caller.
        /// </summary>
        public bool IsPickPresent(LibMETIER.Competitions.Clubs.DraftPick draft_pick)
        {
            for (int i = 0; i < listeJoueurs.Count; i++)
            {
                if (listeJoueurs[i].IdDraft > 0 && listeJoueurs[i].IdDraft == draft_pick.id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan for players: entries with Idj 0 are picks and never match.
        /// </summary>
        public bool IsJoueurPresent(int idj)
        {
            for (int i = 0; i < listeJoueurs.Count; i++)
            {
                if (listeJoueurs[i].Idj > 0 && listeJoueurs[i].Idj == idj)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
