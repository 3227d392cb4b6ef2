using System;
using System.Data.SQLite;
using LibCONSTANTES.Contrats;

namespace LibMETIER.Contrats
{
    // Contrat joueur hors NBA, avec ses avantages et clauses
    public class ContratJoueurSimple : ContratJoueur
    {
        public bool Voiture { get; set; }
        public bool Logement { get; set; }
        public int Victoire_coupe { get; set; }
        public int Clause_liberatoire { get; set; }
        public bool Liberation_non_qualification_europe { get; set; }

        public ContratJoueurSimple()
        {
        }

        public ContratJoueurSimple(SQLiteDataReader r) : base(r)
        {
            Voiture = Convert.ToBoolean(r["voiture"]);
            Logement = Convert.ToBoolean(r["logement"]);
            Victoire_coupe = Convert.ToInt32(r["victoire_coupe"]);
            Clause_liberatoire = Convert.ToInt32(r["clause_liberatoire"]);
            Liberation_non_qualification_europe = Convert.ToBoolean(r["liberation_non_qualification_europe"]);
        }

        public ContratJoueurSimple(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, DateTime fin, int salaire, bool voiture, bool logement,
            byte statut, byte responsabilite, byte promesse, byte accepte, DateTime emission, int prime = 0, int victoire_championnat = 0, int victoire_coupe = 0,
            int clause_liberatoire = 0, bool liberation_non_qualification_europe = false, bool liberation_relegation = false, float augmentation_annuelle = 0,
            byte typeContrat = CONTRAT_NORMAL)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, fin, emission, salaire, statut, responsabilite, promesse, accepte, victoire_championnat, prime,
                  augmentation_annuelle, 0, typeContrat)
        {
            Voiture = voiture;
            Logement = logement;
            Victoire_coupe = victoire_coupe;
            Clause_liberatoire = clause_liberatoire;
            Liberation_non_qualification_europe = liberation_non_qualification_europe;
            Liberation_relegation = liberation_relegation;
        }
    }

    // Contrat espoir : il n'a pas de date de fin à l'envoi, la signature la fixe à un an (fin antérieure au début).
    public class ContratJoueurEspoir : ContratJoueurSimple
    {
        public ContratJoueurEspoir(SQLiteDataReader r) : base(r)
        {
        }

        public ContratJoueurEspoir(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, int salaire, byte statut, byte responsabilite, byte promesse,
            byte accepte, DateTime emission, int prime = 0, byte typeContrat = Contrats_CONSTANTES.CONTRAT_TYPE_JEUNE)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, DateTime.MinValue, salaire, false, false, statut, responsabilite, promesse, accepte, emission, prime,
                  typeContrat: typeContrat)
        {
        }
    }

    // Remplaçant d'un joueur blessé, sans date de fin à l'envoi comme l'espoir. Le joueur blessé est rangé dans la colonne clause_liberatoire.
    public class ContratJoueurPigisteMedical : ContratJoueurSimple
    {
        public int IdJoueurBlesse { get { return Clause_liberatoire; } set { Clause_liberatoire = value; } }

        public ContratJoueurPigisteMedical(SQLiteDataReader r) : base(r)
        {
        }

        public ContratJoueurPigisteMedical(int id_joueur, int id_equipe, int id_besoin_associe, DateTime debut, int salaire, bool voiture, bool logement, byte promesse,
            byte accepte, DateTime emission, int id_joueur_blesse, byte typeContrat)
            : base(id_joueur, id_equipe, id_besoin_associe, debut, DateTime.MinValue, salaire, voiture, logement, Contrats_CONSTANTES.STATUS_AUCUN,
                  Contrats_CONSTANTES.RESPONSABILITE_AUCUNE, promesse, accepte, emission, clause_liberatoire: id_joueur_blesse, typeContrat: typeContrat)
        {
        }
    }
}
