/*
 * Holds one player loan, built either from a database reader row or from values given for a new
 * offer. Both constructors fill the same properties, but only the reader path sets Id.
 */
using System;
using System.Data.SQLite;
using LibCONSTANTES.Contrats;

namespace LibMETIER.Contrats
{
    // Prêt d'un joueur (ligne de DYN_pret) : l'équipe émettrice emprunte le joueur à l'équipe réceptrice jusqu'à Date.
    public class Pret
    {
        public int Id { get; set; }
        public int Id_Joueur { get; set; }
        public int IdtEmission { get; set; }
        public int IdtReception { get; set; }
        public DateTime Date { get; set; }
        public byte Accepte { get; set; }

        public Pret(SQLiteDataReader r)
        {
            Id = Convert.ToInt32(r["id"]);
            Id_Joueur = Convert.ToInt32(r["idj"]);
            IdtEmission = Convert.ToInt32(r["idt_emet"]);
            IdtReception = Convert.ToInt32(r["idt_recep"]);
            // The date is rebuilt from three separate year, month and day columns, and an
            // out-of-range value makes the DateTime constructor throw.
            Date = new DateTime(Convert.ToInt32(r["date_annee"]), Convert.ToInt32(r["date_mois"]), Convert.ToInt32(r["date_jour"]));
            Accepte = Convert.ToByte(r["accepte"]);
        }

        // Nouvelle offre de prêt, non encore en base
        public Pret(DateTime date, int idt_reception, int id_joueur, int idt_emission)
        {
            // Id keeps its default of 0 here, since no row exists yet.
            Date = date;
            IdtReception = idt_reception;
            Id_Joueur = id_joueur;
            IdtEmission = idt_emission;
            Accepte = Contrats_CONSTANTES.TYPE_PRET_OFFRE;
        }
    }
}
