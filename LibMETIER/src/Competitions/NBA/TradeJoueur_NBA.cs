/*
 * Describes one item moved in a trade, sent by the emitting team to the receiving team and tied to
 * a trade through IdTrade. Trade_NBA creates these items either as a player (Idj set, IdDraft 0)
 * or as a draft pick (IdDraft set, Idj 0) through AjouterJoueur and AjouterDraft. Rows loaded from
 * SQLite fill the same fields. Ordre, TradeItemEnum and Joueur are plain properties that no
 * constructor sets.
 */
using System;
using System.Data.SQLite;
using System.Xml.Serialization;
using LibTRANSVERSE.Helper;
using LibMETIER.Joueurs;

namespace LibMETIER.Competitions.NBA
{
    /// <summary>
    /// Joueur cité dans un trade.
    /// </summary>
    public class TradeJoueur_NBA
    {
        #region Constantes

        #region Attributs de base
        private int id;
        private int id_trade;
        private int idj;
        private int id_draft;
        private int idt_emet;
        private int idt_recep;

        #endregion
        #endregion

        #region Accesseurs
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int IdTrade
        {
            get { return id_trade; }
            set { id_trade = value; }
        }

        public int Idj
        {
            get { return idj; }
            set { idj = value; }
        }

        public int IdDraft
        {
            get { return id_draft; }
            set { id_draft = value; }
        }

        public int IdtEmet
        {
            get { return idt_emet; }
            set { idt_emet = value; }
        }

        public int IdtRecep
        {
            get { return idt_recep; }
            set { idt_recep = value; }
        }

        /// <summary>
        /// Read-only aliases of the emitting and receiving team ids.
        /// </summary>
        public int IdEquipe => idt_emet;
        public int IdEquipeRecep => idt_recep;
        public byte Ordre { get; set; }
        public TradeItem_NBA TradeItemEnum { get; set; }
        public Joueur Joueur { get; set; }
        #endregion

        #region Constructeur(s)
        /// <summary>
        /// Constructeur se basant sur le résultat d'une requête sqlite
        /// </summary>
        /// <param name="r">résultat de la recherche</param>
        public TradeJoueur_NBA(SQLiteDataReader r)
        {
            // Null columns make Convert.ToInt32 throw, so a null id_draft is read as 0. Any other
            // exception is only logged, and the fields after it stay 0.
            try
            {
                id = Convert.ToInt32(r["id"]);
                id_trade = Convert.ToInt32(r["id_trade"]);
                id_draft = r["id_draft"] == DBNull.Value ? 0 : Convert.ToInt32(r["id_draft"]);
                idj = Convert.ToInt32(r["idj"]);
                idt_emet = Convert.ToInt32(r["idt_emet"]);
                idt_recep = Convert.ToInt32(r["idt_recep"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Id stays 0 for a record not yet stored. Pass 0 for whichever of the player id or the
        /// draft id is unused, as Trade_NBA's add methods do.
        /// </summary>
        public TradeJoueur_NBA(int idTrade, int _idj, int _idDraft, int _idt_emet, int _idt_recep)
        {
            id = 0;
            id_trade = idTrade;
            id_draft = _idDraft;
            idj = _idj;
            idt_emet = _idt_emet;
            idt_recep = _idt_recep;
        }

        public TradeJoueur_NBA()
        {
            id = 0;
            idj = 0;
            IdDraft = 0;
            idt_emet = 0;
            idt_recep = 0;
            id_trade = 0;
        }
        
        /// <summary>
        /// Copies the player, the pick and both teams but resets Id and IdTrade to 0, so the copy
        /// belongs to no stored trade until IdTrade is set.
        /// </summary>
        public TradeJoueur_NBA(TradeJoueur_NBA copie)
        {
            id = 0;
            idj = copie.idj;
            id_draft = copie.IdDraft;
            idt_emet = copie.idt_emet;
            idt_recep = copie.IdtRecep;
            id_trade = 0;
        }
        #endregion
    }

    /// <summary>
    /// Backed by a byte, with Joueur 0, Draft 1 and Capital 2, so reordering the members changes
    /// their numeric values.
    /// </summary>
    public enum TradeItem_NBA : byte
    {
        Joueur,
        Draft,
        Capital
    }
}
