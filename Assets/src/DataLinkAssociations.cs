// Type d'image d'une information (GridInfoController.Init) ; Rien est ignoré.
public enum DataLinkAssociations
{
    Rien = -1,
    Joueur = 0,
    Equipe = 1,
    Competition = 2,
    Coach = 3
}
