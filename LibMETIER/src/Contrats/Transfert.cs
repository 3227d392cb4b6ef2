using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats
{
    // Offre de transfert (ligne de DYN_transfert) de l'équipe émettrice à l'équipe du joueur
    public class Transfert
    {
        public int Id { get; set; }
        public int Id_Joueur { get; set; }
        public int Idt_Emission { get; set; }
        public int Idt_Reception { get; set; }
        public int Montant { get; set; }
        public byte Accepte { get; set; }
        // Non sauvegardé : 0 acceptée, 1 trop basse, 2 refusée autrement
        public byte raison_refus;

        public Transfert(SQLiteDataReader r)
        {
            Id = Convert.ToInt32(r["id"]);
            Id_Joueur = Convert.ToInt32(r["idj"]);
            Idt_Emission = Convert.ToInt32(r["idt_emet"]);
            Idt_Reception = Convert.ToInt32(r["idt_recep"]);
            Montant = Convert.ToInt32(r["montant"]);
            Accepte = Convert.ToByte(r["accepte"]);
        }

        public Transfert(int montant, int idt_reception, int id_joueur, int idt_emission, byte accepte)
        {
            Montant = montant;
            Idt_Reception = idt_reception;
            Id_Joueur = id_joueur;
            Idt_Emission = idt_emission;
            Accepte = accepte;
        }

        public static int TrierTransfertsParMontantDesc(Transfert a, Transfert b)
        {
            return b.Montant.CompareTo(a.Montant);
        }
    }
}
