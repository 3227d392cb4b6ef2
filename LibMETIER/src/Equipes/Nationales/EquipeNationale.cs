/*
 * Represents a national team as a specialised Equipe, loaded from a SQLite row over the base
 * loading, plus its selection flags and associated country. Whether the team is on holiday comes
 * straight from the selection flag. A private helper can load the ids of the non-reserve selected
 * players into the inherited ListeJoueurs, using the team id the constructor has already set.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Nationales
{
    public class EquipeNationale : Equipe
    {
        private Pays _paysAssocie;
        private bool _estEnSelection;
        private bool _effectifModifiable;

        public EquipeNationale()
            : base()
        {
        }


        /// <summary>
        /// The base constructor runs first with the same row and connection. The assignments below
        /// then set the team columns again from this row, so the values read here are the ones that
        /// remain. An exception is reported to Monitoring rather than thrown, leaving the later
        /// fields as the base left them.
        /// </summary>
        public EquipeNationale(SQLiteDataReader r, SQLiteConnection connev)
            : base(r, connev)
        {
            try
            {
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                this.PaysId = Convert.ToInt32(r["pays_id"]);
                this.nom_court_equipe = Convert.ToString(r["nom_court_equipe"]);
                this.nom_equipe = Convert.ToString(r["nom_equipe"]);
                this.AbrevNom = Convert.ToString(r["abrev_nom"]);
                this.CouleurHome = Convert.ToInt32(r["couleur_home"]);
                this.CouleurAway = Convert.ToInt32(r["couleur_away"]);
                this.Ennemie1 = Convert.ToInt32(r["ennemie_1"]);
                this.Ennemie2 = Convert.ToInt32(r["ennemie_2"]);
                this._sexe = Convert.ToByte(r["sexe"]);
                this.IsEquipeActive = Convert.ToBoolean(r["isActive"]);
                this.EstEnSelection = Convert.ToBoolean(r["en_selection"]);
                // Whether the squad may be changed is stored straight into the field;
                // EstCeQueLEffectifEstModifiable exposes it.
                this._effectifModifiable = Convert.ToBoolean(r["modification_effectif_possible"]);
                this.Renomee = Convert.ToSingle(r["renomee"]);
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Runs one query and appends one player id per row. It needs id_equipe to be set already,
        /// because the team id is part of the query text.
        /// </summary>
        private void RemplirLaSelection(SQLiteConnection connev)
        {
            try
            {
                // Only rows with reserviste equal to 0 are selected, so reserve players are left
                // out of the list.
                string query = "SELECT * FROM DYN_equipe_nationale_selection WHERE id_equipe=" + this.id_equipe + " AND  reserviste=" + 0;
                using (var command = new SQLiteCommand(query, connev))
                {
                    using (var r = command.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // The ids are added to the existing list and are not cleared first.
                            ListeJoueurs.Add(Convert.ToInt32(r["id_joueur"]));
                        }
                        r.Close();
                    }
                }
            }
            catch (Exception lException)
            {
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirLaSelection"));
            }
        }

        #region Proprietes
        public Pays PaysAssocie
        {

            get { return _paysAssocie; }
            set { _paysAssocie = value; }
        }

        public bool EstEnSelection
        {
            get { return _estEnSelection; }
            set { _estEnSelection = value; }
        }

        /// <summary>
        /// Derived on each read; a team with EstEnSelection true is never reported as on holiday,
        /// and false always reports it as on holiday.
        /// </summary>
        public override bool EstEnVacances
        {
            get { return !_estEnSelection; }
        }

        public bool EstCeQueLEffectifEstModifiable
        {
            get { return _effectifModifiable; }
            set { _effectifModifiable = value; }
        } 

        #endregion
    }
}
