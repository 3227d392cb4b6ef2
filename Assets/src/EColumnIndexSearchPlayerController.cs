// Colonnes de la grille de recherche de joueurs, dans l'ordre de SortList (le nom est la colonne 3 de la grille).
public enum EColumnIndexSearchPlayerController
{
    NOM = 3, AGE, PAYS, APTITUDE, TAILLE, EQUIPE, NIVEAU, POTENTIEL, FREQUENCE, VALEUR, YEARSINNBA, INTERETRENOMMEE, INTERETVILLE,
    TROISPTS, DEUXPTS, LF, DI, DE, INT, RD, RO, DRI, PAS, PEN, CON, TIR, COLLECTIF, SANGFROID, PLACEMENT, INFLUENCE,
    VIT, ENE, DET, PUI, EXPERIENCE, CREATION, EXPLOSIVITE, ACC, REGULARITE, CURSUS
}
