//espace de noms et non classe : LibMETIER.Contrats.ContratJoueur reste seul visible là où les deux espaces sont importés
namespace LibCONSTANTES.Contrats.ContratJoueur
{
    public enum Statut : byte
    {
        Joueur_protege = Contrats_CONSTANTES.STATUS_STAR,
        Joueur_inconditionnel = Contrats_CONSTANTES.STATUS_TITULAIRE_INDISCUTABLE,
        Excellent_defenseur = Contrats_CONSTANTES.STATUS_TITULAIRE,
        Spectre_offensif = Contrats_CONSTANTES.STATUS_6_HOMME
    }

    public enum Responsabilite : byte
    {
        Numero_9 = Contrats_CONSTANTES.RESPONSABILITE_LEADER_OFFENSIF,
        Numero_18 = Contrats_CONSTANTES.RESPONSABILITE_IMPLICATION_HOMOGENE,
        Numero_88 = Contrats_CONSTANTES.RESPONSABILITE_AUCUNE
    }
}
