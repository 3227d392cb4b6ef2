using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace LibMETIER.Contrats
{
    // Besoin de recrutement d'une équipe (ligne de DYN_besoin_equipe) ; Joueurs liste les joueurs visés (DYN_besoin_equipe_joueurs), que le DAO ajoute après lecture.
    public class BesoinJoueurEquipe
    {
        public int Id { get; set; }
        public int Id_equipe { get; set; }
        public byte Poste { get; set; }
        public byte Status { get; set; }
        // Salaire annuel maximal
        public int Prix { get; set; }
        public byte Age { get; set; }
        public double Moyenne { get; set; }
        public double MoyenneMax { get; set; }
        public byte Type { get; set; }
        public byte Exception { get; set; }
        public byte Etranger { get; set; }
        public byte Phase { get; set; }
        public byte Importance { get; set; }
        public byte Nationalite { get; set; }
        public List<int> Joueurs { get; } = new List<int>();

        public BesoinJoueurEquipe(SQLiteDataReader r)
        {
            Id = Convert.ToInt32(r["id"]);
            Id_equipe = Convert.ToInt32(r["id_equipe"]);
            Poste = Convert.ToByte(r["poste"]);
            Status = Convert.ToByte(r["status"]);
            Prix = Convert.ToInt32(r["prix"]);
            Age = Convert.ToByte(r["age"]);
            Moyenne = Convert.ToDouble(r["moyenne"]);
            MoyenneMax = Convert.ToDouble(r["moyenne_max"]);
            Type = Convert.ToByte(r["type"]);
            Exception = Convert.ToByte(r["exception"]);
            Etranger = Convert.ToByte(r["etranger"]);
            Phase = Convert.ToByte(r["phase"]);
            Importance = Convert.ToByte(r["importance"]);
            Nationalite = Convert.ToByte(r["nationalite"]);
        }
    }

    // Exceptions NBA encore utilisables par une équipe, transmises au choix de l'exception
    public class RecapExceptionsDisponibles
    {
    }

    // Paire de joueurs (id_j1, id_j2) qu'une équipe peut proposer ensemble dans un échange
    public class TupleRecruitmentTrade : Tuple<int, int>
    {
        public TupleRecruitmentTrade(int id_j1, int id_j2) : base(id_j1, id_j2)
        {
        }
    }
}
