namespace LibCONSTANTES.TypesSpecifiques
{
    //type_ressource de STA_images_ressources (1 formes de blason, 2 symboles)
    public enum TypeImageGeneration
    {
        TYPE_IMAGE_LOGO_EQUIPE_ID = 1
    }
}
