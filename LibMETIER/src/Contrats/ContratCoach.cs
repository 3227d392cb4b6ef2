/*
 * Models a coach's contract for a club or a national team on top of the shared Contrat base. The
 * static factory reads type_contrat from a reader row. It builds ContratCoachInternational for the
 * international value and ContratCoachClub for any other. Each subclass then reads its own columns
 * after the base and ContratCoach constructors have read theirs. The field constructors take plain
 * values instead, and store the chosen ContratTypage as the contract's type byte.
 */
using System;
using System.Data.SQLite;
using LibCONSTANTES.Contrats;

namespace LibMETIER.Contrats
{
    // Contrat d'un coach (ligne de DYN_contrat_coach), de club ou de sélection
    public abstract class ContratCoach : Contrat
    {
        /// <summary>
        /// Both members take their values from Contrats_CONSTANTES, so the type byte and the
        /// type_contrat column compare directly against these members.
        /// </summary>
        public enum ContratTypage : byte
        {
            COACH_CLUB = Contrats_CONSTANTES.TYPE_CONTRAT_COACH_CLUB,
            COACH_INTERNATIONAL = Contrats_CONSTANTES.TYPE_CONTRAT_COACH_INTERNATIONAL
        }
        public class ContratChoix
        {
            // Refus d'une offre : 0 pour aucun, 2 pour un salaire trop bas (ContratChoixCoachClub)
            public enum Pondération : byte { REFUS_ECHEANCE = 0 }
        }

        public int Id_coach { get; set; }

        protected ContratCoach(SQLiteDataReader r) : base(r)
        {
            Id_coach = Convert.ToInt32(r["id_coach"]);
        }

        protected ContratCoach(int id_coach, int id_equipe, DateTime debut, DateTime fin, int salaire, byte accepte, DateTime emission, int prime, ContratTypage type)
            : base(id_equipe, debut, fin, salaire, accepte, emission, prime)
        {
            Id_coach = id_coach;
            // Stores the enum as the plain byte the base class keeps; the factory below compares
            // the type_contrat column against the same enum values.
            typeContrat = (byte)type;
        }

        public static ContratCoach RetournerUneInstanceDeContratCoach(SQLiteDataReader r)
        {
            // Only the international value selects the international class. A club value and any
            // unknown byte both give a club contract, whose constructor expects the
            // victoire_championnat and victoire_coupe columns in the row.
            if (Convert.ToByte(r["type_contrat"]) == (byte)ContratTypage.COACH_INTERNATIONAL)
                return new ContratCoachInternational(r);
            return new ContratCoachClub(r);
        }
    }

    public class ContratCoachClub : ContratCoach
    {
        public int Victoire_championnat { get; set; }
        public int Victoire_coupe { get; set; }

        public ContratCoachClub(SQLiteDataReader r) : base(r)
        {
            Victoire_championnat = Convert.ToInt32(r["victoire_championnat"]);
            Victoire_coupe = Convert.ToInt32(r["victoire_coupe"]);
        }

        public ContratCoachClub(int id_coach, int id_equipe, DateTime debut, DateTime fin, int salaire, byte accepte, DateTime emission, int prime,
            int victoire_championnat, int victoire_coupe)
            : base(id_coach, id_equipe, debut, fin, salaire, accepte, emission, prime, ContratTypage.COACH_CLUB)
        {
            Victoire_championnat = victoire_championnat;
            Victoire_coupe = victoire_coupe;
        }
    }

    public class ContratCoachInternational : ContratCoach
    {
        public ContratCoachInternational(SQLiteDataReader r) : base(r)
        {
        }

        public ContratCoachInternational(int id_coach, int id_equipe, DateTime debut, DateTime fin, int salaire, byte accepte, DateTime emission, int prime)
            : base(id_coach, id_equipe, debut, fin, salaire, accepte, emission, prime, ContratTypage.COACH_INTERNATIONAL)
        {
        }
    }
}
